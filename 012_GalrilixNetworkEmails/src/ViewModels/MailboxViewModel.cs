/*
 * Holds the state behind the mail aggregation window as a WPF DependencyObject: the mailbox
 * accounts in Items, the address book, signatures, style sheet groups, message templates and the
 * catalogue of known service sites. Configuration is written to the application settings as XML
 * and can also be saved to or read from passphrase-encrypted .mailboxes files, which are read
 * through Cipher and so only work while IsUnlocked is true. Setting IsUnlocked starts or stops a
 * background monitor thread that disconnects idle sessions and locks the key again after a
 * configured time. Because that thread cannot read dependency properties, their values are
 * mirrored into plain fields such as keyLoaded and autoUnloadEnabled. A file browser runs on its
 * own STA thread inside a separate AppDomain and calls back through BrowserHostProxy. The loaders
 * append a FixedFolder as the last entry of Items, and RefreshSites inserts new accounts in front
 * of it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml;

using Galrilix.Network.Emails.Services;
using GarreLix.Documents.View;
using GarreLix.Services.AppInfo.Models;

using LumiSoft.Net.Mime;
using NS.MVVM;

namespace Galrilix.Network.Emails.ViewModels
{
  /// <summary>
  /// Central ViewModel for the email aggregation window.
  /// Owns the mailbox accounts, the encrypted configuration file, and user preferences.
  /// </summary>
  public class MailboxViewModel : DependencyObject
  {
    #region Public Constants
    // File extensions for mailbox config and address group files.
    public const string MailboxExtension      = ".mailboxes";
    public const string SiteConfigFileName    = "KnownSites.conf";
    public const string AddressBookFileName   = "AddressBook.data";
    public const string AddressGroupExtension = ".addrgrp";
    #endregion

    #region Public Properties
    /// <summary>
    /// Stored through a WeakReference, so the getter returns null once the window has been
    /// collected or was never set.
    /// </summary>
    public MainWindow OwnerWindow
    {
      get { return ownerWindowRef == null ? null : ownerWindowRef.Target as MainWindow; }
      set { ownerWindowRef = new WeakReference(value); }
    }
    #endregion

    /// <summary>
    /// When not null, this culture is copied onto the worker threads in RefreshSites and
    /// LoadSitesAsync before site data is fetched.
    /// </summary>
    public CultureInfo   CurrentCulture          = null;

    public DocumentHost DocumentView  = new DocumentHost();

    /// <summary>
    /// Returns the single account whose IsDirty is true, or null if there is none. SingleOrDefault
    /// throws InvalidOperationException when two or more accounts match. CanConnect needs a
    /// non-null result with a loaded InboxFolder.
    /// </summary>
    public MailAccount PrimaryMailbox
    {
      get { return Items.Where(d => d.IsDirty).SingleOrDefault(); }
    }

    #region Local fields
    /// <summary>
    /// Catalogue of known service sites, replaced on each background site refresh by the list from
    /// siteConfigService.GetSites.
    /// </summary>
    public List<ServiceSite> Sites = null;

    /// <summary>
    /// Working list filled by the LoadSitesAsync worker and read by OnSitesLoaded on the UI thread,
    /// which then sets it back to null.
    /// </summary>
    private List<ServiceSite> loadedSites = null;

    // WeakReference to the main window to avoid a strong reference cycle.
    private WeakReference ownerWindowRef = null;

    /// <summary>
    /// Set after the first LoadSiteConfig call, even when neither config file exists, so the files
    /// are looked for only once.
    /// </summary>
    private bool siteConfigLoaded = false;

    private RijndaelManaged   cipher = null;

    private string passphraseHash = null;

    /// <summary>
    /// The passphrase in plain text while unlocked. DeriveCipherKey and SaveSettings read it, and
    /// it is set to null whenever the key is unloaded.
    /// </summary>
    private string passphrase = null;

    /// <summary>
    /// While true, SaveSettings returns without writing, so the stored settings are not replaced
    /// during OpenMailboxFile.
    /// </summary>
    public bool isDialogOpen = false;

    private XmlDocument doc = null;

    /// <summary>
    /// Last value the RootStorePath setter handled. It lets the reload side effects run once per
    /// distinct path, even though the property callback calls the setter a second time.
    /// </summary>
    private string          lastRootStorePath = null;
    /// <summary>
    /// Plain-field copy of IsUnlocked that the monitor thread can read without touching the
    /// dependency property.
    /// </summary>
    private bool            keyLoaded = false;

    /// <summary>
    /// Time of the last assignment of true to IsUnlocked. The monitor measures the auto-unload
    /// timeout from it. It is null while locked.
    /// </summary>
    internal DateTime?   unlockedAt = null;
    /// <summary>
    /// Plain-field copy of AutoKeyUnload for the monitor thread.
    /// </summary>
    private bool     autoUnloadEnabled   = true;

    /// <summary>
    /// Created empty on first access. Assigning a new collection through the setter does not move
    /// the CollectionChanged handler the constructor attached to the old collection.
    /// </summary>
    public ObservableCollection<MailAccount>   Items
    {
      get
      {
        if (mailboxes == null) mailboxes = new ObservableCollection<MailAccount>();
        return                  mailboxes;
      }
      set
      {
        mailboxes = value;
      }
    }

    /// <summary>
    /// Stays -1 until LoadConfig reads a parseable display_index. It is written back as is by
    /// BuildConfigDocument.
    /// </summary>
    private int            displayIndex = -1;
    private int            skinIndex = -1;

    public int DisplayIndex
    {
      get { return displayIndex; }
      set { displayIndex = value; }
    }

    public int           SkinIndex
    {
      get { return                   skinIndex;  }
      set { skinIndex = value; }
    }

    public MailReaderWindow PanelState = null;

    public ObservableCollection<MailAccountViewModel>        SmtpSettings
    {
      get
      {
        if (smtpSettings == null) smtpSettings = new ObservableCollection<MailAccountViewModel>();
        return smtpSettings;
      }
    }

    private ObservableCollection<MailAccountViewModel>    smtpSettings = null;


    public ObservableCollection<AddressViewModel>     AddressBook
    {
      get
      {
        if (addressBook == null) addressBook = new ObservableCollection<AddressViewModel>();
        return addressBook;
      }
    }

    private ObservableCollection<AddressViewModel> addressBook = null;

    internal List<AddressListItem>          composeAddresses  = null;

    public ObservableCollection<TemplatePart>          Signatures
    {
      get
      {
        if (signatures == null) signatures = new ObservableCollection<TemplatePart>();
        return                  signatures;
      }
    }

    private ObservableCollection<TemplatePart> signatures = null;

    public ObservableCollection<StyleSheetViewModel>          StylesheetGroups
    {
      get
      {
        if (stylesheetGroups == null) stylesheetGroups = new ObservableCollection<StyleSheetViewModel>();
        return                    stylesheetGroups;
      }
    }

    private ObservableCollection<StyleSheetViewModel>    stylesheetGroups = null;

    public bool     addressBookLoaded     = false;


    private XmlDocument     templateDocument = null;

    private MailView     messageTemplates  = null;

    public ObservableCollection<MailAccount>  mailboxes   = null;

    /// <summary>
    /// Number of accounts ConnectAll started syncing. OnMailboxChecked compares checkedCount with
    /// it. -1 means no round is pending, and a count that starts at zero and only rises never
    /// matches -1.
    /// </summary>
    internal int         pendingCheckCount = -1;
    internal int         checkedCount = 0;

    private ICommand openCommand = null;
    private ICommand    saveCommand = null;
    private ICommand    openConfigCommand = null;
    private ICommand    refreshCommand = null;

    internal AppDataClient         siteConfigService = new AppDataClient();

    private ICommand    chooseFolderCommand = null;
    private ICommand    connectCommand = null;
    private ICommand    cancelCommand = null;
    private ICommand    connectionCheckCommand = null;
    private ICommand    exitCommand = null;

    /// <summary>
    /// Flag the file browser reads and writes from its AppDomain through BrowserHostProxy.Get and
    /// Set.
    /// </summary>
    private bool            browserReady = true;

    private BrowserHostProxy   browserHost = null;

    private EmailFileBrowser           fileBrowser = null;

    /// <summary>
    /// AppDomain the EmailFileBrowser instance lives in. It is created on the first RunFileBrowser
    /// call.
    /// </summary>
    private AppDomain browserDomain = null;

    private ICommand    documentCommand = null;

    /// <summary>
    /// Passed to every DecryptPassword call. It is cleared only after the new-key branch of
    /// EditPassphrase.
    /// </summary>
    private bool resetRequested = false;

    /// <summary>
    /// Count of wrong passphrases in EditPassphrase. It is shown in the warning window and reset to
    /// zero by Unlock.
    /// </summary>
    private int      failedAttempts = 0;

    private ICommand    changePassphraseCommand = null;
    private ICommand       openDocumentCommand = null;

    private PopupReaderWindow documentViewer = null;

    private GarreLix.Documents.View.MainWindow documentWindow = null;

    private ICommand              clearCommand = null;

    /// <summary>
    /// Only one monitor thread runs at a time: StartMonitor checks monitorStarting and
    /// monitorRunning, and MonitorLoop sets and clears them.
    /// </summary>
    private Thread monitorThread = null;

    private bool stopMonitorRequested = false;

    private bool monitorStarting = false;
    private bool monitorStopping = false;
    private bool monitorRunning = false;

    // Set to true while a save or passphrase dialog is open, so the monitor
    // does not unload the key in the meantime.
    bool suspendAutoUnload = false;

    /// <summary>
    /// Guards reads and changes of the mailboxes collection that happen off the UI thread, and the
    /// background site refresh in RefreshSites.
    /// </summary>
    public object SyncRoot = new object();

    public string          DefaultName { get; set; }
    #endregion Local fields

    #region Local methods

    /// <summary>
    /// Win32 call that reports whether the machine has any connection. CanConnect uses only the
    /// return value and ignores the flags.
    /// </summary>
    [DllImport("wininet.dll", EntryPoint = "InternetGetConnectedState")]
    public static extern
    bool        InternetGetConnectedState ( out int Description
                                          , int         reserved
                                          );


    private static string appDataFolder = null;
    /// <summary>
    /// Built once from the APPDATA environment variable with trailing backslashes removed and the
    /// GarreLix\MailAggregator subfolder appended, and created on first use if missing. The setter
    /// can replace the cached value.
    /// </summary>
    internal static string AppDataFolder
    {
      get
      {
        if (appDataFolder == null)
        {
          // create data directory if none exists
          string appData = "APPDATA";

          appDataFolder = Environment.GetEnvironmentVariable(appData);

          appDataFolder = appDataFolder.TrimEnd(new [] { '\\' });
          appDataFolder += "\\GarreLix\\MailAggregator";

          if (!Directory.Exists(appDataFolder))
            EnsureDirectory(appDataFolder);
        }
        return appDataFolder;
      }
      set
      {
        appDataFolder = value;
      }
    }

    // Ensures every segment of the path exists. Does nothing for paths that already exist at that level.
    internal static void EnsureDirectory(string dir)
    {
      // Walks the path one segment at a time. For C:\A\B\C where only C:\A exists, C:\A is
      // skipped, C:\A\B is created, and from then on every deeper segment is created without
      // checking. The first segment, usually the drive, is never created.
      string[] components = dir.Split(new char[] { '\\' });
      string currentPath = components[0];
      bool isSubfolder = false;
      for (int i = 1; i < components.Length; i++)
      {
        currentPath = currentPath + "\\" + components[i];
        if (isSubfolder || !Directory.Exists(currentPath))
        {
          isSubfolder = true;
          Directory.CreateDirectory(currentPath);
        }
      }
    }


    private static string applicationFolder = null;
    internal static string ApplicationFolder
    {
      get
      {
        if (applicationFolder == null)
        {
          string str = Assembly.GetEntryAssembly().CodeBase.Substring("file:///".Length);
          int idx = str.LastIndexOf('/');

          applicationFolder = str.Substring(0, idx).Replace("/", "\\");
        }
        return applicationFolder;
      }
    }

    /// <summary>
    /// The CollectionChanged handler is attached before anything is loaded, so every account later
    /// added to Items is linked back to this view model.
    /// </summary>
    public MailboxViewModel(MainWindow main)
    {
      OwnerWindow  = main;

      Items.CollectionChanged += OnMailboxesChanged ;

      // StartMinimized is seeded from a saved setting. Its setter writes the value back only when
      // it differs.
      StartMinimized = Properties.Settings.Default._351854767;

      // When a document page is requested, the shared document window is created or shown first
      // and then pointed at the page.
      DocumentView.PageRequested += page => { ShowMainDocumentWindow(); documentWindow.DocumentPath = page; };

      MimeUtils.MailerDomainID = "mail.vendor.example";
    }
    #endregion Local methods

    /// <summary>
    /// Reads the configuration XML kept in the application settings. It passes checkRootPath false,
    /// so the stored root path is taken without asking the user.
    /// </summary>
    public void LoadSettings()
    {
      doc = Properties.Settings.Default._1774135471;
      LoadConfig(doc , false);
    }

    /// <summary>
    /// Applies one configuration document to this view model. Top-level attributes set the root
    /// path, the passphrase hash and the display options. Child elements fill the style sheets,
    /// signatures and mailboxes. Items is rebuilt with a FixedFolder at the end, and SmtpSettings
    /// is rebuilt from the loaded accounts.
    /// </summary>
    private void LoadConfig(XmlDocument config, bool checkRootPath = false)
    {
      // MailBox items
      XmlAttribute attr = config.DocumentElement.Attributes["root_store_path"];
      if (attr != null)
      {
        // Without checkRootPath the file's path is adopted. With it, the paths are compared
        // case-insensitively and without trailing backslashes, so C:\Mail\ and c:\mail count as
        // equal and no prompt appears.
        if (! checkRootPath)
          RootStorePath = attr.Value;
        else
        {
          if (RootStorePath.ToLower().TrimEnd(new char[] { '\\' }) != attr.Value.ToLower().TrimEnd(new char[] { '\\' }) )
            ConfirmRootPathChange(attr.Value);
        }
      }

      // passphrase
      attr = config.DocumentElement.Attributes["passphrase_hash"];
      if (attr != null)
        PassphraseHash = attr.Value;

      // mail index
      attr = config.DocumentElement.Attributes["display_index"];
      int val;
      if (attr != null)
      {
        // A value that does not parse leaves the current index unchanged, as does a missing
        // attribute.
        if (int.TryParse(attr.Value, out val))
          displayIndex = val;
      }

      attr = config.DocumentElement.Attributes["skin_index"];
      if (attr != null)
      {
        if (int.TryParse(attr.Value, out val))
          skinIndex = val;
      }


      attr = config.DocumentElement.Attributes["auto_key_unload"];
      // Only the exact text "true" turns auto-unload on, so "True" turns it off. A missing
      // attribute turns it on.
      if (attr != null)
        AutoKeyUnload = attr.Value == "true" ? true : false;
      else
        AutoKeyUnload = true;

      attr = config.DocumentElement.Attributes["default_name_used"];
      if (attr != null)
        DefaultName = attr.Value;

      // style sheets
      XmlNodeList groupNodes = config.DocumentElement.SelectNodes("stylesheets/group");
      // Style sheet groups are merged rather than replaced: a group whose name already exists in
      // StylesheetGroups is dropped, so the first group with a name wins.
      foreach (XmlNode node in groupNodes)
      {
        StyleSheetViewModel group = new StyleSheetViewModel();
        group.LoadFromXml(node);

        if (! StylesheetGroups.Where(d => d.Name == group.Name).Any())
          StylesheetGroups.Add(group);
      }

      // signatures
      Signatures.Clear();
      // Unlike the style sheets, signatures are cleared and fully replaced by the file's sig
      // elements.
      XmlNodeList       sigNodes = config.DocumentElement.SelectNodes("signatures/sig");
      foreach (XmlNode node in sigNodes)
      {
        TemplatePart   info = new TemplatePart();
        info.LoadFromXml(node);

        Signatures.Add(info);
      }

      // message templates
      LoadMessageTemplates();
      // Message templates are loaded just before this, after root_store_path has been applied, so
      // they come from the root path now in effect.
      XmlNodeList    mails = config.DocumentElement.SelectNodes("mailbox");
      List<MailAccount> tempList = new List<MailAccount>() ;

      foreach (XmlNode n in mails)
      {
        MailAccount account = new MailAccount() ;
        // Mailbox is assigned before LoadFromXml, so the account is already linked to this view
        // model while it reads its node.
        account.Mailbox = this;

        tempList.Add(account);
        account.LoadFromXml(n);
      }

      Items.Clear();
      // Receivable accounts come first, then accounts are sorted by Title. For B (receivable), A
      // (not) and C (receivable) the order is B, C, A.
      foreach (MailAccount account in tempList.OrderByDescending(d => d.IsReceivable).ThenBy(d => d.Title))
      {
        // A well-known-site entry that already has a user name and an encrypted password is turned
        // into an ordinary account marked RemoteSyncDone.
        if (account.IsWellKnownSite && !string.IsNullOrEmpty(account.UserName))
          if (! string.IsNullOrEmpty(account.EncryptedPassword))
          {
            account.IsWellKnownSite   = false;
            account.RemoteSyncDone    = true;
          }
        Items.Add(account);

        // Drafts are loaded only for receivable accounts that are not well-known-site entries.
        // BuildConfigDocument saves them under the same condition.
        if (!account.IsWellKnownSite && account.IsReceivable)
          account.LoadDrafts();
      }
      // The FixedFolder always goes last. RefreshSites inserts at Count - 1 and other code filters
      // FixedFolder out by type, both relying on this.
      Items.Add(new FixedFolder());

      SmtpSettings.Clear();
      // Built from tempList, so the FixedFolder is not included. Only connection settings with
      // IsEnabled set are kept.
      foreach (MailAccountViewModel smtp in tempList.Select(x => x.IncomingSettings).Where(d => d.IsEnabled))
      {
        SmtpSettings.Add(smtp);
      }
    }

    /// <summary>
    /// Asks whether to switch to the root path found in a loaded configuration. Each outcome
    /// depends on the name of the clicked button, and a click whose sender is not a Button leaves
    /// the dialog open.
    /// </summary>
    private void ConfirmRootPathChange(string newPath)
    {
      InfoDisplayDialog dlg = new InfoDisplayDialog();
      dlg.WindowTitle = Properties.Resources._646948982;
      dlg.Height = 570;
      dlg.AppendBlock = string.Format(Properties.Resources.__2131064407 , RootStorePath , newPath);

      dlg.ButtonClick = (sender, e) =>
                     {
                       Button btn = sender as Button;
                       if (btn != null)
                       {
                         switch (btn.Name)
                         {
                           // Creates the missing folder and switches to it, which unloads the key
                           // and disconnects the accounts. Any exception is shown in a message box
                           // and the dialog still closes.
                           case "btnChange":
                             try
                             {
                               if (!Directory.Exists(newPath))
                                 EnsureDirectory(newPath);
                               ChangeRootStorePath(newPath);
                             }
                             catch (Exception ex)
                             {
                               MessageBox.Show(ex.Message);
                             }
                             dlg.Close();
                             break;

                           case "btnNewPath":
                             ChooseRootFolder();
                             dlg.Close();
                             break;

                           // Any other button closes the dialog and keeps the current root path.
                           default:
                             dlg.Close();
                             break;
                         }
                       }
                     };

      dlg.ShowDialog();
    }


    /// <summary>
    /// On the first call, the AppData copy of the site file is used if it exists and every site in
    /// it has at least one setting. Otherwise the copy next to the executable is loaded into
    /// LocalSitesXml, if that file exists. Later calls rebuild the site list from whatever
    /// LocalSitesXml holds. They return null when nothing was loaded.
    /// </summary>
    internal SiteCache                LoadSiteConfig()
    {
      SiteCache dst_info = null;
      if (! siteConfigLoaded)
      {
        // try loading from local app directory
        string path = AppDataFolder.TrimEnd(new [] { '\\' }) + "\\" + SiteConfigFileName;

        bool saveFalg = true;
        if (File.Exists(path))
        {
          siteConfigService.LocalSitesXml = new XmlDocument();
          siteConfigService.LocalSitesXml.Load(path);
          XmlNodeList      nodes = siteConfigService.LocalSitesXml.DocumentElement.SelectNodes("site");

          dst_info = new SiteCache();
          dst_info.Sites = new List<ServiceSite>();

          bool test = true;

          foreach (var node in nodes)
          {
            XmlNode n = node as XmlNode;

            ServiceSite site = new ServiceSite();

            site.Deserialize(n);
            dst_info.Sites.Add(site);

            // A site without settings means the AppData copy is incomplete. The loop stops there
            // and the application folder copy is loaded instead.
            if (site.SiteSettings.Count == 0)
            {
              test = false;
              break;
            }
          }

          if (test)
          {
            saveFalg = false;
          }

        }

        if (saveFalg)
        {
          path = ApplicationFolder.TrimEnd(new [] { '\\' }) + "\\" + SiteConfigFileName;
          if (File.Exists(path))
          {
            siteConfigService.LocalSitesXml = new XmlDocument();
            siteConfigService.LocalSitesXml.Load(path);
          }
        }
        siteConfigLoaded = true;
      }
      else if (siteConfigService.LocalSitesXml != null)
      {
        dst_info = new SiteCache();
        dst_info.Sites = new List<ServiceSite>();
        XmlNodeList nodes = siteConfigService.LocalSitesXml.DocumentElement.SelectNodes("site");
        foreach (var node in nodes)
        {
          XmlNode n = node as XmlNode;

          ServiceSite site = new ServiceSite();
          site.Deserialize(n);
          dst_info.Sites.Add(site);
        }
      }
      return dst_info;
    }

    /// <summary>
    /// Produces the document LoadConfig reads: a mailboxes root with the settings as attributes,
    /// stylesheets/group and signatures/sig children, and one mailbox element per account. It also
    /// saves the message templates and drafts to disk as a side effect.
    /// </summary>
    private XmlDocument BuildConfigDocument()
    {
      XmlDocument    configDoc = new XmlDocument();
      configDoc.LoadXml("<mailboxes></mailboxes>");

      // root store path
      XmlAttribute attr = configDoc.CreateAttribute("root_store_path");
      attr.Value = RootStorePath;

      configDoc.DocumentElement.Attributes.Append(attr);

      // encrypted pass phrase
      if (PassphraseHash != null)
      {
        attr        =  configDoc.CreateAttribute("passphrase_hash");
        attr.Value  = PassphraseHash;
      }
      configDoc.DocumentElement.Attributes.Append(attr);

      // mail index
      attr       =  configDoc.CreateAttribute("display_index");
      attr.Value = displayIndex.ToString();
      configDoc.DocumentElement.Attributes.Append(attr);

      attr       =  configDoc.CreateAttribute("skin_index");
      attr.Value = skinIndex.ToString();
      configDoc.DocumentElement.Attributes.Append(attr);

      attr       =  configDoc.CreateAttribute("auto_key_unload");
      attr.Value = AutoKeyUnload ? "true" : "false";
      configDoc.DocumentElement.Attributes.Append(attr);

      attr       =  configDoc.CreateAttribute("default_name_used");
      attr.Value = string.IsNullOrEmpty(DefaultName) ? "" : DefaultName;
      configDoc.DocumentElement.Attributes.Append(attr);

      // style sheet
      XmlNode     stylesheet = configDoc.CreateElement("stylesheets");
      configDoc.DocumentElement.AppendChild(stylesheet);

      // signatures
      XmlNode     signature = configDoc.CreateElement("signatures");
      configDoc.DocumentElement.AppendChild(signature);

      // style sheet groups, each name once
      Dictionary<string , bool>   exMap = new Dictionary<string , bool>();
      // exMap makes sure each group name is written once. The first group with a name wins, as in
      // LoadConfig.
      foreach (StyleSheetViewModel group in StylesheetGroups)
      {
        if (exMap.ContainsKey(group.Name))
          continue;
        XmlNode nodeInfo = configDoc.CreateElement("group");
        stylesheet.AppendChild(nodeInfo);

        group.SaveToXml(nodeInfo);
        exMap.Add(group.Name , true);
      }

      // signatures
      foreach (TemplatePart info in Signatures)
      {
        XmlNode nodeInfo = configDoc.CreateElement("sig");
        signature.AppendChild(nodeInfo);

        info.SaveToXml(nodeInfo);
      }

      // message templates
      SaveMessageTemplates();

      // maildb
      foreach (MailAccount account in Items)
      {
        // Accounts with CanEdit set, such as the FixedFolder entry added by the loaders, are left
        // out of the file.
        if (account.CanEdit)
          continue;

        XmlNode node = configDoc.CreateElement("mailbox");
        account.SaveToXml(node);
        configDoc.DocumentElement.AppendChild(node);

        if (!account.IsWellKnownSite && account.IsReceivable)
          account.SaveDrafts();
      }
      return configDoc;
    }

    /// <summary>
    /// Persists the current configuration into the application settings. While unlocked, it first
    /// recomputes PassphraseHash from the live passphrase so the stored hash matches the key in
    /// use.
    /// </summary>
    public void SaveSettings()
    {
      if (isDialogOpen)
        return;

      if (IsUnlocked)
        PassphraseHash = HashPassphrase(passphrase);

      doc = BuildConfigDocument();

      // store the XML doc
      Properties.Settings.Default._1774135471 = doc;

      // store the known site configurations
      if (siteConfigService.LocalSitesXml != null && !siteConfigService.isOffline)
      {
        // The site catalogue is written to AppData only when one is loaded and the service is not
        // offline. LoadSiteConfig prefers this copy on the next start.
        string path = AppDataFolder.TrimEnd(new [] { '\\' }) + "\\" + SiteConfigFileName;
        siteConfigService.LocalSitesXml.Save(path);
      }
    }

    /// <summary>
    /// Returns null while locked even when a key is still held in the field. Reading or writing
    /// encrypted files therefore needs IsUnlocked to be true first.
    /// </summary>
    public RijndaelManaged   Cipher
    {
      get
      {
        if (!IsUnlocked)
          return null;

        return cipher;
      }
      set
      {
        cipher = value;
      }
    }

    /// <summary>
    /// Replaces the key with one derived from the current passphrase. It must run after passphrase
    /// is set.
    /// </summary>
    internal void DeriveCipherKey()
    {
      cipher = MailboxCrypto.DeriveCipherKey(passphrase);
    }

    internal string PassphraseHash
    {
      get { return passphraseHash; }

      set
      {
        passphraseHash = value;

        // HasPassphrase follows this value: null or empty means false. This decides whether
        // EditPassphrase creates a new key or checks an existing one.
        if (string.IsNullOrEmpty(value))
          HasPassphrase = false;
        else
          HasPassphrase = true;
      }
    }

    public string Title
    {
      get { return Properties.Resources.__364290908; }
      set { }
    }

    /// <summary>
    /// Changing the root path has several effects. IsRootStoreValid is recomputed every time. Once
    /// per distinct path, drafts are reloaded and cached inbox pages dropped for ordinary accounts,
    /// and any running file browser is shut down.
    /// </summary>
    public string RootStorePath
    {
      get { return (string)GetValue(RootStorePathProperty); }
      set
      {
        // The inequality check stops endless recursion. SetValue fires the property callback,
        // which calls this setter again. In that nested call the value already matches, so
        // SetValue is skipped and only the side effects below run.
        if (RootStorePath != value) SetValue(RootStorePathProperty, value);

        // Directory.Exists returns false for null or empty paths. An unset root therefore disables
        // the Open, Save and Connect commands.
        IsRootStoreValid = Directory.Exists(value);

        // By the time the outer call reaches this check, the nested callback call has already
        // recorded the path. The reload therefore runs once and not twice.
        if (lastRootStorePath != value)
        {
          lastRootStorePath = value;

          if (IsRootStoreValid)
            foreach (
                MailAccount account in
                Items.Where(d => !d.IsWellKnownSite && !d.CanEdit))
            {
              account.LoadDrafts();

              if (account.InboxFolder != null)
              {
                account.InboxFolder.PrimaryPages = null;
                account.InboxFolder.SecondaryPages = null;
              }
            }

          // The browser was opened with the old root and mailbox folders. Dropping it makes the
          // next StartMailboxChecks create a new one for the new path.
          if ( fileBrowser != null )
          {
            fileBrowser.Exit();
            fileBrowser  = null;
            browserHost  = null;
            browserReady = true;
          }
        }
      }
    }
    /// <summary>
    /// The change callback routes values set through bindings or SetValue back into the CLR setter,
    /// so its side effects also run for those changes.
    /// </summary>
    public static readonly DependencyProperty RootStorePathProperty =
      DependencyProperty.Register( "RootStorePath"
                                 , typeof(string)
                                 , typeof(MailboxViewModel)
                                 , new UIPropertyMetadata(null
                                     , (d, e) =>
                                           {
                                             (d as MailboxViewModel).RootStorePath = e.NewValue as string;
                                           }
                                      )
                                 );

    public bool IsRootStoreValid
    {
      get { return (bool)GetValue(IsRootStoreValidProperty); }
      set { if (IsRootStoreValid != value) SetValue(IsRootStoreValidProperty, value) ; }
    }
    public static readonly DependencyProperty IsRootStoreValidProperty =
      DependencyProperty.Register("IsRootStoreValid", typeof(bool), typeof(MailboxViewModel),
                                  new UIPropertyMetadata(false
                                     , (d, e) =>
                                           {
                                             (d as MailboxViewModel).IsRootStoreValid = (bool)e.NewValue;
                                           }
                                      )
                                  );

    public double IconSize
    {
      get { return (double)GetValue(IconSizeProperty); }
      set { SetValue(IconSizeProperty, value); }
    }
    public static readonly DependencyProperty IconSizeProperty =
      DependencyProperty.Register("IconSize", typeof(double), typeof(MailboxViewModel),
                                  new UIPropertyMetadata(22.0)
                                  );

    /// <summary>
    /// Every assignment is also written to the saved settings, so the choice is kept for the next
    /// start.
    /// </summary>
    public bool StartMinimized
    {
      get { return (bool)GetValue(StartMinimizedProperty); }
      set
      {
        if (StartMinimized != value) SetValue(StartMinimizedProperty, value) ;

        if (Properties.Settings.Default._351854767 != value) Properties.Settings.Default._351854767 = value;
      }
    }

    public static readonly DependencyProperty StartMinimizedProperty =
      DependencyProperty.Register("StartMinimized", typeof(bool), typeof(MailboxViewModel),
                                  new UIPropertyMetadata(false,
                                     (d, e) =>
                                        {
                                             (d as MailboxViewModel).StartMinimized = (bool)e.NewValue;
                                        })
                                  );

    /// <summary>
    /// RefreshSites sets this to false and then to true when no valid root exists. This makes a
    /// change notification fire even if the value was already true.
    /// </summary>
    public bool IsSyncRequested
    {
      get { return (bool)GetValue(IsSyncRequestedProperty); }
      set { SetValue(IsSyncRequestedProperty, value); }
    }
    public static readonly DependencyProperty IsSyncRequestedProperty =
      DependencyProperty.Register("IsSyncRequested", typeof(bool), typeof(MailboxViewModel),
                                  new UIPropertyMetadata(false)
                                  );

    /// <summary>
    /// Side effects run on every assignment, even when the value does not change. Setting true
    /// again restamps unlockedAt and so restarts the auto-unload countdown. Setting false clears
    /// the timestamp and asks the monitor to stop.
    /// </summary>
    public bool IsUnlocked
    {
      get { return (bool)GetValue(IsUnlockedProperty); }
      set
      {
        // A real change runs the side effects twice, once in the nested callback call and once
        // here. StartMonitor and StopMonitor both guard against being called twice.
        if (IsUnlocked != value) SetValue(IsUnlockedProperty, value);

        // Mirrored into a plain field because MonitorLoop runs on another thread and cannot read
        // the dependency property.
        keyLoaded = value;
        if ( value )
        {
          unlockedAt = DateTime.Now;
          StartMonitor();
        }
        else
        {
          unlockedAt = null;
          StopMonitor();
        }
      }
    }

    public static readonly DependencyProperty IsUnlockedProperty =
      DependencyProperty.Register("IsUnlocked", typeof(bool), typeof(MailboxViewModel),
                                  new UIPropertyMetadata((object)false
                                   , (d, e) =>
                                        {
                                             (d as MailboxViewModel).IsUnlocked = (bool)e.NewValue;
                                        }
                                   )
                                  );

    /// <summary>
    /// Assigning IsIdle also sets IsUnlocked to the opposite value. StartMailboxChecks and
    /// LoadSitesAsync setting it to false therefore mark the key as unlocked and start the monitor.
    /// BrowserHostProxy.MarkIdle setting it to true locks the key.
    /// </summary>
    public bool IsIdle
    {
      get { return (bool)GetValue(IsIdleProperty); }
      set
      {
        if (IsIdle != value) SetValue(IsIdleProperty, value);
        IsUnlocked = ! value;
      }
    }

    public static readonly DependencyProperty IsIdleProperty =
      DependencyProperty.Register("IsIdle", typeof(bool), typeof(MailboxViewModel),
                                  new UIPropertyMetadata((object)true
                                   , (d, e) =>
                                           {
                                             (d as MailboxViewModel).IsIdle = (bool)e.NewValue;
                                           }
                                      )
                                  );

    public bool HasPassphrase
    {
      get { return (bool)GetValue(HasPassphraseProperty); }
      set { SetValue(HasPassphraseProperty, value); }
    }
    public static readonly DependencyProperty
      HasPassphraseProperty =
        DependencyProperty.Register("HasPassphrase", typeof(bool), typeof(MailboxViewModel),
                                    new UIPropertyMetadata((object)false)
                                   );

    public Cursor WaitCursor
    {
      set { SetValue(WaitCursorProperty, value); }
      get { return (Cursor)GetValue(WaitCursorProperty); }
    }

    public static readonly DependencyProperty
      WaitCursorProperty =
        DependencyProperty.Register("WaitCursor", typeof(Cursor), typeof(MailboxViewModel),
                                    new UIPropertyMetadata(Cursors.Arrow)
                                   );

    /// <summary>
    /// Besides storing the value, the setter mirrors it into autoUnloadEnabled for the monitor
    /// thread and picks the matching resource text for AutoUnloadText.
    /// </summary>
    public bool AutoKeyUnload
    {
      set
      {
        if ( AutoKeyUnload != value )
          SetValue(AutoKeyUnloadProperty, value);

        autoUnloadEnabled = value;

        if ( value )
          AutoUnloadText = Properties.Resources._928302156;
        else
          AutoUnloadText = Properties.Resources.__140995031;
      }

      get { return (bool)GetValue(AutoKeyUnloadProperty); }
    }

    public static readonly DependencyProperty
      AutoKeyUnloadProperty =
        DependencyProperty.Register("AutoKeyUnload", typeof(bool), typeof(MailboxViewModel),
                                    new UIPropertyMetadata((object)true
                                   , (d, e) =>
                                           {
                                             (d as MailboxViewModel).AutoKeyUnload = (bool)e.NewValue;
                                           }
                                      )
                                   );

    public string AutoUnloadText
    {
      get { return (string)GetValue(AutoUnloadTextProperty); }
      set { SetValue(AutoUnloadTextProperty, value); }
    }

    public static readonly DependencyProperty
      AutoUnloadTextProperty =
        DependencyProperty.Register("AutoUnloadText", typeof(string), typeof(MailboxViewModel),
                                    new UIPropertyMetadata((object)"")
                                   );

    /// <summary>
    /// Rebuilds AddressBook from every account's contacts on the UI thread; a call from another
    /// thread is marshalled there with Invoke and waits for it. Entries are matched by
    /// AddressValue. New addresses are added, and existing ones absorb the candidate through
    /// MergeFrom.
    /// </summary>
    public void MergeAddresses()
    {
      Dispatcher dispatcher = Application.Current.Dispatcher;
      if (!dispatcher.CheckAccess())
      {
        lock (this)
        {
          dispatcher.Invoke(new Action(MergeAddresses));
        }
      }
      else
      {
        // Reference counts start again from zero on each merge. Entries no account mentions stay
        // in the book with RefCount 0.
        foreach (AddressViewModel address in AddressBook)
          address.RefCount = 0;

        foreach (MailAccount account in Items)
        {
          if (account.CanEdit)
            continue;

          // The contacts are copied to an array first, so the loop does not enumerate a collection
          // that MergeFrom or another thread might change.
          AddressViewModel[] contacts = account.Contacts.ToArray();
          foreach (AddressViewModel candidate in contacts)
          {
            // SingleOrDefault throws if AddressBook already holds two entries with the same
            // AddressValue.
            AddressViewModel existing = AddressBook.Where(d => d.AddressValue == candidate.AddressValue).SingleOrDefault();
            if (existing == null)
              AddressBook.Add(candidate);
            else
            {
              // Incoming takes precedence: once any account sees an address as incoming, the
              // merged entry keeps that kind.
              if (candidate.Kind == AddressKind.IncomingAddress && existing.Kind != AddressKind.IncomingAddress)
                existing.Kind = AddressKind.IncomingAddress;
              existing.MergeFrom(candidate);
            }
          }
        }
        // Marks the book as merged, so SaveAddressBook does not merge again before writing.
        addressBookLoaded = true;
      }
    }

    /// <summary>
    /// Flattens the address book into one list entry per alias. It is built only on the first call
    /// and reflects later address book changes only after composeAddresses is set back to null.
    /// </summary>
    internal void BuildComposeAddresses()
    {
      if (composeAddresses != null)
        return;

      composeAddresses = new List<AddressListItem>();
      foreach (AddressViewModel address in AddressBook)
        composeAddresses.AddRange(address.SplitByAlias());
    }

    public XmlDocument TemplateDocument
    {
      get
      {
        if (templateDocument == null) templateDocument = new XmlDocument();
        return templateDocument;
      }
    }

    /// <summary>
    /// Created on first access in message template mode, with this view model as its source object.
    /// </summary>
    public MailView MessageTemplates
    {
      get
      {
        if (messageTemplates == null)
        {
          messageTemplates = new MailView(ComposeMode.MessageTempl);
          messageTemplates.SourceObject = this;
        }
        return messageTemplates;
      }
    }

    /// <summary>
    /// Reads MsgTemplates.xtdb from the root folder into TemplateDocument. If the root path is
    /// empty or the file is missing, nothing is loaded and any templates already in memory are
    /// kept.
    /// </summary>
    public void LoadMessageTemplates()
    {
      if (string.IsNullOrEmpty(RootStorePath))
        return;

      string path = RootStorePath.TrimEnd(new [] { '\\' }) + "\\MsgTemplates.xtdb";
      if (File.Exists(path))
      {
        TemplateDocument.Load(path);
        MessageTemplates.LoadFromXml(TemplateDocument.DocumentElement);
      }
    }

    /// <summary>
    /// Writes the templates back only when the root folder exists and SaveToXml reports a change.
    /// The file is written as indented UTF-8 with four spaces per level.
    /// </summary>
    public void SaveMessageTemplates()
    {
      if (string.IsNullOrEmpty(RootStorePath) || !Directory.Exists(RootStorePath))
        return;

      // Starts a new store with an empty message_database root element, because SaveToXml needs an
      // element to write into.
      if (TemplateDocument.DocumentElement == null)
        TemplateDocument.LoadXml("<message_database></message_database>");

      bool changed = MessageTemplates.SaveToXml(TemplateDocument.DocumentElement);
      if (changed)
      {
        string path = RootStorePath.TrimEnd(new [] { '\\' }) + "\\MsgTemplates.xtdb";
        XmlTextWriter writer = new XmlTextWriter(path, Encoding.UTF8);
        writer.Indentation = 4;
        writer.Formatting = Formatting.Indented;

        SaveXmlDocument(TemplateDocument, writer, true);

        writer.Close();
      }
    }

    /// <summary>
    /// Links every account added to Items to this view model, whichever code path added it.
    /// </summary>
    public void OnMailboxesChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      if (e.NewItems != null)
      {
        foreach (MailAccount account in e.NewItems)
          account.Mailbox = this;
      }
    }

    public ICommand OpenCommand
    {
      get
      {
        return  openCommand ??
                new RelayCommand(OpenMailboxFile, CanOpen);
      }
    }

    /// <summary>
    /// Opens a .mailboxes file the user picks and unlocks it with the entered passphrase. Anything
    /// already unlocked is discarded first. The key is derived and IsUnlocked set before the read,
    /// because LoadEncryptedConfig decrypts through Cipher, which is null while locked.
    /// </summary>
    private void OpenMailboxFile()
    {
      // An open key and the decrypted passwords are dropped first, so accounts from the previous
      // file do not keep their plain passwords.
      if ( IsUnlocked ) // reset
      {
        // clear the loaded file if there is any
        passphrase = null;
        foreach (MailAccount account in Items)
        {
          if (account.CanEdit)
            continue;

          account.ClearPassword();
        }
        IsUnlocked = false;
      }

      // Blocks SaveSettings until this method ends. It is cleared again on every path.
      isDialogOpen = true;

      System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
      dlg.Filter = string.Format(Properties.Resources.__415504856, "*.mailboxes" , "*.mailboxes");
      dlg.Multiselect = false;
      dlg.InitialDirectory = IsRootStoreValid ? RootStorePath : Environment.GetFolderPath(Environment.SpecialFolder.Personal);

      System.Windows.Forms.DialogResult res = dlg.ShowDialog();

      if (res == System.Windows.Forms.DialogResult.OK)
      {
        MasterKeyDialog pass_dlg = new MasterKeyDialog();
        pass_dlg.RememberKey     = AutoKeyUnload;

        var dlgResult = pass_dlg.ShowDialog();

        if ( dlgResult.GetValueOrDefault() )
        {
          string temp_phrase = pass_dlg.MasterKey;
          string pass_hash   = HashPassphrase(temp_phrase);

          passphrase         = temp_phrase;
          DeriveCipherKey();
          IsUnlocked = true;


          // Loading can lock the key again. For example, accepting a new root path in
          // ConfirmRootPathChange runs ChangeRootStorePath, which unloads the mailboxes and clears
          // passphrase. The check below then restores both.
          if (LoadEncryptedConfig(dlg.FileName))
          {
            if ( ! IsUnlocked )
            {
              passphrase        = temp_phrase;
              Unlock();
            }

            foreach (MailAccount account in Items)
            {
              if (account.RememberPassword && ! account.CanEdit)
              {
                account.DecryptPassword(resetRequested);
              }
            }

            isDialogOpen = false;

            // The hash of the passphrase that just decrypted the file replaces whatever hash the
            // file stored.
            if ( pass_hash != PassphraseHash )
              PassphraseHash = pass_hash;
          }
          else
          {
            // A file that fails to load leaves the view model locked, with no passphrase held.
            passphrase = null;
            IsUnlocked = false;
          }
        }
      }
      isDialogOpen = false;
    }

    /// <summary>
    /// Decrypts and applies a configuration file and reports success. The file's root path is
    /// compared with the current one only when the current root exists; otherwise it is adopted. A
    /// missing stored hash is filled from the current passphrase. Any exception from reading or
    /// applying the file shows the warning window and returns false.
    /// </summary>
    private bool LoadEncryptedConfig(string fileName)
    {
      try
      {
        XmlDocument      dst_doc = MailboxCrypto.ReadEncryptedConfig(Cipher, fileName);

        LoadConfig(dst_doc, !string.IsNullOrEmpty(RootStorePath) && Directory.Exists(RootStorePath));

        if ( ! HasPassphrase )
          PassphraseHash = HashPassphrase(passphrase);

        return true;
      }
      catch
      {
        LoadFailedWarningWindow p = new LoadFailedWarningWindow();
        p.ShowDialog();
        return false;
      }
    }

    /// <summary>
    /// Opening is allowed only with a valid root folder and no account session active.
    /// </summary>
    private bool CanOpen()
    {
      return IsRootStoreValid && AllDisconnected;
    }

    public ICommand SaveCommand
    {
      get { return saveCommand ?? new RelayCommand(SaveMailboxFile, CanSave); }
    }

    /// <summary>
    /// Saves the current configuration to an encrypted file of the user's choice. When locked, the
    /// user must first enter a passphrase that matches the stored hash. A wrong passphrase writes
    /// nothing and shows no message.
    /// </summary>
    private void SaveMailboxFile()
    {
      System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();
      dlg.OverwritePrompt = true;
      dlg.CheckFileExists = false;
      dlg.Filter = string.Format( Properties.Resources.__415504856 , "*.mailboxes" , "*.mailboxes" );

      dlg.InitialDirectory = IsRootStoreValid ? RootStorePath : Environment.GetFolderPath(Environment.SpecialFolder.Personal);
      dlg.AddExtension = true;

      System.Windows.Forms.DialogResult res = dlg.ShowDialog();
      if ( res == System.Windows.Forms.DialogResult.OK )
      {
        // Keeps the monitor from locking the key while the passphrase prompt is open and the file
        // is being written.
        suspendAutoUnload = true;
        if ( ! IsUnlocked )
        {
          MasterKeyDialog pass_reset_dlg = new MasterKeyDialog();
          pass_reset_dlg.RememberKey     = AutoKeyUnload;

          var pass_result = pass_reset_dlg.ShowDialog();
          if ( pass_result.GetValueOrDefault() )
          {
            string key         = pass_reset_dlg.MasterKey;
            string hash        = HashPassphrase(key);

            // The entered key is checked against the stored hash before it is used, so the file is
            // written only with a key that matches.
            if ( MailboxCrypto.MatchesPassphraseHash(key, PassphraseHash) )
            {
              AutoKeyUnload     = pass_reset_dlg.RememberKey ;
              passphrase        = key;
              PassphraseHash    = hash;
              Unlock();

              WriteEncryptedConfig(dlg.FileName);
            }
          }
        }
        else
          WriteEncryptedConfig(dlg.FileName);
        suspendAutoUnload = false;
      }
    }

    /// <summary>
    /// Always builds a fresh configuration document. Cipher must be non-null, which means
    /// IsUnlocked must be true.
    /// </summary>
    private void WriteEncryptedConfig(string fileName)
    {
      MailboxCrypto.WriteEncryptedConfig(Cipher, BuildConfigDocument(), fileName);
    }


    private bool CanSave()
    {
      return IsRootStoreValid ;
    }

    public ICommand OpenConfigCommand
    {
      get { return openConfigCommand ?? ( openConfigCommand = new RelayCommand<string>(OpenConfig, CanOpenConfig)); }
    }

    /// <summary>
    /// Same flow as OpenMailboxFile for a named configuration in the root folder, without a file
    /// dialog and without resetting an unlocked state first. For root D:\Mail\ and name work, the
    /// path is D:\Mail\work.mailboxes.
    /// </summary>
    private void OpenConfig(string config)
    {
      string path = RootStorePath.TrimEnd(new [] { '\\' }) + "\\" + config + MailboxExtension;

      MasterKeyDialog pass_reset_dlg = new MasterKeyDialog();
      pass_reset_dlg.RememberKey     = AutoKeyUnload;

      var pass_result = pass_reset_dlg.ShowDialog();
      if ( pass_result.GetValueOrDefault() )
      {
        string temp_phrase  = pass_reset_dlg.MasterKey;
        string pass_hash    = HashPassphrase(temp_phrase);

        passphrase          = temp_phrase;
        DeriveCipherKey();
        IsUnlocked = true;

        // this might change the stylesheets.
        if (LoadEncryptedConfig(path))
        {
          // As in OpenMailboxFile, a root path change during loading may have locked the key. The
          // entered passphrase is restored and the key unlocked again.
          if ( ! IsUnlocked )
          {
            passphrase          = temp_phrase;
            Unlock();
          }

          foreach (MailAccount account in Items)
          {
            if (account.RememberPassword && ! account.CanEdit)
            {
              account.DecryptPassword(resetRequested);
            }
          }

          isDialogOpen = false;

          if ( pass_hash != PassphraseHash )
            PassphraseHash = pass_hash;
        }
        else
        {
          passphrase = null;
          IsUnlocked = false;
        }
      }
    }

    private bool CanOpenConfig(string config)
    {
      return CanOpen();
    }

    public ICommand RefreshCommand
    {
      get { return refreshCommand ?? new RelayCommand(RefreshSites); }
      set { refreshCommand = value; }
    }

    // Adds a new mailbox in front of the fixed folder and refreshes the known site settings in the background.
    public void RefreshSites()
    {
      // With no valid root the method only signals IsSyncRequested, from false to true, so bound
      // listeners see a change even if it was already set.
      if (IsRootStoreValid)
      {
        MailAccount account = new MailAccount();
        lock (SyncRoot)
        {
          // Count - 1 is the slot in front of the FixedFolder that the loaders put last.
          mailboxes.Insert(mailboxes.Count - 1, account);
        }

        // Runs on a thread-pool thread through BeginInvoke. The new account shows as busy while
        // the site list and settings are fetched under SyncRoot.
        Action<MailAccount> load = (target) =>
        {
          target.IsBusy = true;
          lock (SyncRoot)
          {
            LoadSiteConfig();
            if (CurrentCulture != null)
            {
              Thread.CurrentThread.CurrentCulture   = CurrentCulture;
              Thread.CurrentThread.CurrentUICulture = CurrentCulture;
            }
            Sites = siteConfigService.GetSites();
            // Each settings entry is attached to the site with the same SiteID, unless a setting
            // with that ID is already there. Running the refresh again therefore adds no
            // duplicates.
            List<ServiceSiteSettings> settingsList = siteConfigService.GetSiteSettings();
            if (settingsList != null)
            {
              foreach (ServiceSiteSettings settings in settingsList)
              {
                ServiceSite site = Sites.Where(d => d.ID == settings.SiteID).SingleOrDefault();
                if (!site.SiteSettings.Where(d => d.ID == settings.ID).Any())
                {
                  settings.SiteRef = site;
                  site.SiteSettings.Add(settings);
                }
              }
            }
            // When online, the local site XML is rebuilt from the fetched sites, so the next
            // SaveSettings writes the fresh catalogue to AppData.
            if (Sites != null && !siteConfigService.isOffline)
            {
              siteConfigService.LocalSitesXml = new XmlDocument();
              siteConfigService.LocalSitesXml.LoadXml("<accountconfig />");
              foreach (ServiceSite site in Sites)
                site.Serialize(siteConfigService.LocalSitesXml.DocumentElement);
            }
          }
          target.IsBusy = false;
        };
        load.BeginInvoke(account, null, null);
      }
      else
      {
        if (IsSyncRequested)
          IsSyncRequested = false;
        IsSyncRequested = true;
      }
    }

    public ICommand ChooseFolderCommand
    {
      get { return chooseFolderCommand ?? new RelayCommand(ChooseRootFolder); }
      set { chooseFolderCommand = value; }
    }

    /// <summary>
    /// Lets the user pick the root folder. The dialog starts in the current root if it exists,
    /// otherwise in the user profile. Picking the same path changes nothing.
    /// </summary>
    public void ChooseRootFolder()
    {
      System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();
      dlg.ShowNewFolderButton = true;
      dlg.Description = Properties.Resources.__433399014;
      if (string.IsNullOrEmpty(RootStorePath) || !Directory.Exists(RootStorePath))
        dlg.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
      else
        dlg.SelectedPath = RootStorePath;

      if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
      {
        if (RootStorePath != dlg.SelectedPath)
          ChangeRootStorePath(dlg.SelectedPath);
      }
    }

    /// <summary>
    /// Everything except the FixedFolder is locked and disconnected before the path changes.
    /// Assigning RootStorePath then reloads drafts for the new location and drops the file browser.
    /// </summary>
    private void ChangeRootStorePath(string newPath)
    {
      MailAccount[] accounts = mailboxes.Where(d => !(d is FixedFolder)).ToArray();
      UnloadMailboxes(accounts);
      DisconnectMailboxes(accounts);
      RootStorePath = newPath;
    }

    public ICommand CancelCommand
    {
      get { return cancelCommand ?? ( cancelCommand = new RelayCommand(Cancel , CanCancel) ); }
    }

    /// <summary>
    /// True when any receivable account is busy. Cancel then asks every receivable account, other
    /// than those with CanEdit set, to stop.
    /// </summary>
    public bool CanCancel()
    {
      foreach (MailAccount account in Items)
      {
        if (account.IsBusy && account.IsReceivable)
          return true;
      }
      return false;
    }

    public void Cancel()
    {
      foreach (MailAccount account in Items)
      {
        if (account.CanEdit || ! account.IsReceivable)
          continue;

        account.Cancel();
      }
    }

    public ICommand ConnectionCheckCommand
    {
      get { return connectionCheckCommand ?? ( connectionCheckCommand = new RelayCommand(ConnectAll , CanConnect) ); }
    }

    /// <summary>
    /// Enabled only with a network connection, a valid root and a PrimaryMailbox whose inbox exists
    /// and is not loading, and only when at least one receivable account reports CanSync.
    /// </summary>
    public bool CanConnect()
    {
      // first check if there is any network connection
      int flags;
      if (!InternetGetConnectedState(out flags, 0))
        return false;

      if (!IsRootStoreValid || PrimaryMailbox == null || PrimaryMailbox.InboxFolder == null || PrimaryMailbox.InboxFolder.IsLoading)
        return false;

      foreach (MailAccount account in Items)
      {
        if (account.CanEdit || ! account.IsReceivable)
          continue;

        if (account.CanSync())
          return true;
      }
      return false;
    }

    /// <summary>
    /// Starts a sync round. pendingCheckCount records how many accounts were started, so
    /// OnMailboxChecked can tell when the last one reports back. Well-known-site entries are
    /// counted and synced by neither step.
    /// </summary>
    public void ConnectAll()
    {
      pendingCheckCount = Items.Where( d => !d.CanEdit && d.IsReceivable && !d.IsWellKnownSite && d.CanSync()
                               ).Count();

      checkedCount = 0 ;

      foreach ( MailAccount account in Items )
      {
        if (account.CanEdit || ! account.IsReceivable)
          continue;

        if (!account.IsWellKnownSite && account.CanSync())
          account.SyncMailbox();
      }
    }

    /// <summary>
    /// Counts accounts that finished checking. For a round of three, the third call starts the file
    /// browser checks if no browser exists yet and resets the counters. A round of zero accounts
    /// gets no calls, so the browser is not started from here.
    /// </summary>
    internal void OnMailboxChecked()
    {
      checkedCount++;

      if ( pendingCheckCount == checkedCount )
      {
        if ( fileBrowser == null )
          StartMailboxChecks();

        pendingCheckCount = -1 ;
        checkedCount      = 0 ;       // reset the counter
      }
    }

    public ICommand ConnectCommand
    {
      get { return connectCommand ?? ( connectCommand = new RelayCommand(StartMailboxChecks , CanStartConnect ) ); }
    }

    /// <summary>
    /// With a file browser already created, starting again also needs it closed and the view model
    /// idle.
    /// </summary>
    public bool CanStartConnect()
    {
      return IsRootStoreValid && ( fileBrowser == null || (  (!fileBrowser.IsOpen) && IsIdle )  );
    }

    /// <summary>
    /// The first call collects each account's MailboxDir and starts RunFileBrowser on a new STA
    /// background thread with the current cultures. Later calls reopen the existing browser with no
    /// folders and without the idle callback.
    /// </summary>
    public void StartMailboxChecks()
    {
      if ( fileBrowser == null )
      {
        // This also sets IsUnlocked to true through the IsIdle setter. BrowserHostProxy.MarkIdle
        // reverses both when the browser reports back.
        IsIdle = false;

        List<string> dirs = new List<string>();
        foreach (MailAccount account in Items)
        {
          if (!string.IsNullOrEmpty( account.MailboxDir) && !account.CanEdit)
            dirs.Add(account.MailboxDir);
        }

        ParameterizedThreadStart start = new ParameterizedThreadStart(RunFileBrowser);

        Thread thread                    = new Thread(start);
        thread.CurrentCulture            = Thread.CurrentThread.CurrentCulture;
        thread.CurrentUICulture          = Thread.CurrentThread.CurrentUICulture;
        // The browser runs its own window on this thread, and WPF and WinForms UI threads must use
        // the single-threaded apartment.
        thread.SetApartmentState(ApartmentState.STA);
        thread.IsBackground              = true;
        thread.Start(new Tuple<string , List<string>>(RootStorePath, dirs ));
      }
      else
        fileBrowser.Open( null
                        , null
                        , browserHost.Get
                        , browserHost.Set
                        , null
                        );
    }

    /// <summary>
    /// Runs on the STA thread started by StartMailboxChecks. It receives the root path and mailbox
    /// folders as a tuple, creates the proxy and the browser the first time, and opens the browser.
    /// </summary>
    private void RunFileBrowser(object state)
    {
      Tuple<string, List<string>> args = state as Tuple<string, List<string>>;

      if (browserHost == null)
        browserHost = new BrowserHostProxy(this);

      if ( fileBrowser == null )
      {
        // create our domain
        AppDomainSetup setup = new AppDomainSetup();
        setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
        System.Security.Policy.Evidence evidence = AppDomain.CurrentDomain.Evidence;

        // The new domain uses this domain's base directory and evidence, so it can load the same
        // assemblies.
        browserDomain =  AppDomain.CreateDomain("browser-domain", evidence, setup);
        // CreateInstanceAndUnwrap returns a proxy to an EmailFileBrowser living in the other
        // domain. Calls on fileBrowser cross the domain boundary.
        fileBrowser = browserDomain.CreateInstanceAndUnwrap(Assembly.GetExecutingAssembly().FullName, typeof(EmailFileBrowser).FullName) as EmailFileBrowser;
      }

      // The callbacks are methods of BrowserHostProxy, a MarshalByRefObject. Calls from the other
      // domain therefore reach this view model, not a copy of it.
      fileBrowser.Open( args.Item1
                      , args.Item2.ToArray()
                      , browserHost.Get
                      , browserHost.Set
                      , browserHost.MarkIdle
                      );
    }

    public ICommand DocumentCommand
    {
      get { return documentCommand ?? new RelayCommand(EditPassphrase); }
      set { documentCommand = value; }
    }

    public void RequestReset()
    {
      resetRequested = true;
    }

    /// <summary>
    /// Toggles the key. An unlocked key is locked. A locked key is created if no hash exists, or
    /// checked against the stored hash otherwise. Calls from other threads are marshalled to the UI
    /// thread with Invoke.
    /// </summary>
    public void EditPassphrase()
    {
      if (! Application.Current.Dispatcher.CheckAccess())
        Application.Current.Dispatcher.Invoke((Action)EditPassphrase);
      else
      {
        // create/change security key
        if (!IsUnlocked)
        {
          // No stored hash means first use: the new-key dialog sets the name and passphrase,
          // stores their hash and unlocks.
          if ( ! HasPassphrase )
          {
            // new
            NewMasterKeyDialog dlg = new NewMasterKeyDialog();
            dlg.DataContext = this;

            var newResult = dlg.ShowDialog();
            if ( newResult.GetValueOrDefault() )
            {
              DefaultName = dlg.KeyName;
              passphrase = dlg.ConfirmedPassword;

              PassphraseHash = HashPassphrase(passphrase);

              Unlock();
            }
            else
              IsUnlocked = false;

            // The reset flag applies to the DecryptPassword calls made by Unlock just above and is
            // cleared afterwards.
            if (resetRequested)
              resetRequested = false;
          }
          else
          {
            // change
            MasterKeyDialog dlg = new MasterKeyDialog();
            dlg.RememberKey = AutoKeyUnload;

            var chgResult = dlg.ShowDialog();
            if ( chgResult.GetValueOrDefault() )
            {
              // check against current hash
              string key     = dlg.MasterKey;
              string hash    = HashPassphrase(key);

              // Only a passphrase matching the stored hash unlocks. The user's RememberKey choice
              // then becomes the auto-unload setting.
              if (MailboxCrypto.MatchesPassphraseHash(key, PassphraseHash))
              {
                passphrase      = key;
                PassphraseHash  = hash;
                AutoKeyUnload   = dlg.RememberKey ;

                Unlock();
              }
              else
              {
                LoadFailedWarningWindow ppne = new LoadFailedWarningWindow();
                // The warning shows the number of earlier failures, so the first wrong entry shows
                // 0. The counter is increased after the dialog closes.
                ppne.AttemptCount = failedAttempts;

                ppne.ShowDialog();
                IsUnlocked = false;

                failedAttempts++;
              }
            }
            else
              IsUnlocked = false;
          }
        }
        else
        {
          IsUnlocked = false;
        }
      }
    }

    /// <summary>
    /// Derives the key, unlocks, which also stamps unlockedAt and starts the monitor, and clears
    /// the failure count. It then decrypts the passwords of accounts that remember them, skipping
    /// those with CanEdit set. passphrase must already hold the key text.
    /// </summary>
    private void Unlock()
    {
      DeriveCipherKey();
      IsUnlocked = true;
      failedAttempts = 0;

      foreach (MailAccount account in Items)
      {
        if (account.CanEdit)
          continue;

        if (account.RememberPassword)
        {
          account.DecryptPassword(resetRequested);
        }
      }
    }

    public ICommand ChangePassphraseCommand
    {
      get { return changePassphraseCommand ?? new RelayCommand(ChangePassphrase); }
      set { changePassphraseCommand = value; }
    }

    /// <summary>
    /// Replaces the passphrase only when the dialog is accepted and the new text differs from the
    /// current one. The hash and key are then both recomputed from it.
    /// </summary>
    private void ChangePassphrase()
    {
      NewMasterKeyDialog dlg = new NewMasterKeyDialog();

      dlg.DataContext = this;

      // Keeps the monitor from locking the key while the dialog is open.
      suspendAutoUnload = true;
      var result = dlg.ShowDialog();

      if ( result.GetValueOrDefault() && passphrase != dlg.ConfirmedPassword )
      {
        passphrase = dlg.ConfirmedPassword;
        PassphraseHash = HashPassphrase(passphrase);

        DeriveCipherKey();
      }
      suspendAutoUnload = false;
    }

    public string HashPassphrase(string phrase)
    {
      return MailboxCrypto.HashPassphrase(phrase);
    }

    public ICommand OpenDocumentCommand
    {
      get { return openDocumentCommand ?? ( openDocumentCommand = new RelayCommand<string> ( OpenDocument ) ); }
    }

    /// <summary>
    /// Shows a document in one reused popup. The popup is given the first MainBackgroundBrush found
    /// among the application's merged resource dictionaries and a font size parsed from a saved
    /// setting.
    /// </summary>
    internal void OpenDocument(string documentPath)
    {
      if (documentViewer == null)
      {
        documentViewer = new PopupReaderWindow();
        documentViewer.Host = DocumentView;
      }

      Brush background = null;
      foreach ( ResourceDictionary dict in (Application.Current as EmailApplication).Resources.MergedDictionaries )
      {
        object obj = dict["MainBackgroundBrush"];
        if ( obj != null )
        {
          background = obj as Brush;
          break;
        }
      }

      if ( background != null )
        documentViewer.PanelBackground = background;

      // pass the same font size
      double fontSize = double.Parse(Properties.Settings.Default.__1539026370);
      // The setting is parsed with double.Parse, so text that does not parse as a number throws
      // here.
      documentViewer.FontSize = fontSize;

      documentViewer.Show();
      documentViewer.NavigateTo(documentPath);
      documentViewer.Focus();
    }

    /// <summary>
    /// Creates the main document window once and brings it to the front, restoring it if minimized.
    /// </summary>
    internal void ShowMainDocumentWindow()
    {
      if (documentWindow == null)
        documentWindow = new GarreLix.Documents.View.MainWindow (DocumentView);

      documentWindow.Show();
      if (documentWindow.WindowState == WindowState.Minimized)
        documentWindow.WindowState = WindowState.Normal;

      documentWindow.Focus();
    }

    public ICommand ClearCommand
    {
      get { return clearCommand ?? ( clearCommand = new RelayCommand(ClearSettings, CanClear) ); }
    }

    /// <summary>
    /// Empties the account list and forgets the passphrase hash, then starts reloading the
    /// well-known sites. When accounts exist and a passphrase is set, the save dialog is offered
    /// first.
    /// </summary>
    private  void   ClearSettings()
    {
      if ( Items.Count > 0 && HasPassphrase )       // Has password, should prompt to save credentials first.
        SaveMailboxFile();

      Items.Clear();
      // Setting the hash to null also sets HasPassphrase to false, so the next EditPassphrase
      // starts the new-key dialog.
      PassphraseHash = null;

      LoadSitesAsync();
    }

    private bool CanClear()
    {
      return true;
    }

    public ICommand ExitCommand
    {
      get { return exitCommand ?? ( exitCommand = new RelayCommand ( Exit ) ); }
    }

    /// <summary>
    /// Shuts the application down after stopping the monitor, force-closing the document windows
    /// and exiting the file browser.
    /// </summary>
    public void Exit()
    {
      if (monitorRunning)
      {
        stopMonitorRequested = true;
        // Waits up to 10 seconds for the loop, which checks the stop flag about once a second, and
        // then goes on either way.
        monitorThread.Join(10000);
      }

      if ( documentViewer != null )
      {
        // These flags let the windows close instead of taking their normal close handling.
        documentViewer.IsClosingAllowed = true;
        documentViewer.Close();
      }

      if ( documentWindow != null )
      {
        documentWindow.ForceClose = true;
        documentWindow.Close();
      }

      if (fileBrowser != null)
        fileBrowser.Exit();

      Application.Current.Shutdown();
    }

    /// <summary>
    /// Fetches the known sites on a thread-pool thread, and OnSitesLoaded turns them into Items on
    /// the UI thread. IsIdle goes false here and back to true in the callback, which also switches
    /// IsUnlocked through the IsIdle setter.
    /// </summary>
    public void LoadSitesAsync()
    {
      IsIdle = false;

      Action load = () =>
      {
        LoadSiteConfig();
        if (CurrentCulture != null)
        {
          Thread.CurrentThread.CurrentCulture   = CurrentCulture;
          Thread.CurrentThread.CurrentUICulture = CurrentCulture;
        }
        Sites = siteConfigService.GetSites();
        // loadedSites is filled only when settings were returned. Without settings OnSitesLoaded
        // gets an empty list and Items ends up holding just the FixedFolder.
        loadedSites = new List<ServiceSite>();
        List<ServiceSiteSettings> settingsList = siteConfigService.GetSiteSettings();
        if (settingsList != null)
        {
          foreach (ServiceSiteSettings settings in settingsList)
          {
            ServiceSite site = Sites.Where(d => d.ID == settings.SiteID).SingleOrDefault();
            if (!site.SiteSettings.Where(d => d.ID == settings.ID).Any())
            {
              settings.SiteRef = site;
              site.SiteSettings.Add(settings);
            }
          }
          foreach (ServiceSite site in Sites)
            loadedSites.Add(site);
        }
        if (Sites != null && !siteConfigService.isOffline)
        {
          siteConfigService.LocalSitesXml = new XmlDocument();
          siteConfigService.LocalSitesXml.LoadXml("<accountconfig />");
          foreach (ServiceSite site in Sites)
            site.Serialize(siteConfigService.LocalSitesXml.DocumentElement);
        }
      };
      load.BeginInvoke(OnSitesLoaded, null);
    }

    /// <summary>
    /// Completion callback of LoadSitesAsync. It hops to the owner window's dispatcher first,
    /// because it replaces Items and sets dependency properties.
    /// </summary>
    public void OnSitesLoaded(IAsyncResult result)
    {
      if (!OwnerWindow.Dispatcher.CheckAccess())
      {
        OwnerWindow.Dispatcher.Invoke(new AsyncCallback(OnSitesLoaded), result);
      }
      else
      {
        IsIdle = true;
        // EndInvoke rethrows any exception from the worker. The message is shown and Items keeps
        // its old contents.
        try
        {
          ((Action)((System.Runtime.Remoting.Messaging.AsyncResult)result).AsyncDelegate).EndInvoke(result);
        }
        catch (Exception ex)
        {
          MessageBox.Show(ex.Message);
          return;
        }
        Items.Clear();

        // Sites are ordered by DomainWeight, highest first, then by DomainName. Each settings
        // entry of a site becomes a well-known-site account built from that entry's XML
        // configuration and logo.
        foreach (ServiceSite site in loadedSites.OrderByDescending(d => d.DomainWeight).ThenBy(d => d.DomainName))
        {
          List<MailAccount> accounts = new List<MailAccount>();
          foreach (ServiceSiteSettings settings in site.SiteSettings)
          {
            MailAccount account = new MailAccount();
            account.Mailbox            = this;
            account.SettingsId         = settings.ID;
            account.Title              = settings.SuggestedName;
            account.EditionName        = settings.EditionName;
            account.ServiceDescription = settings.ServiceDescription;

            XmlDocument config = new XmlDocument();
            config.LoadXml(settings.XmlConfiguration);
            account.LoadServerSettings(config.DocumentElement, true);

            XmlNode smtp = config.DocumentElement.SelectSingleNode("smtp");
            if (smtp != null)
            {
              account.IncomingSettings = new MailAccountViewModel();
              account.IncomingSettings.LoadConnectionSettings(smtp);
            }

            if (settings.LogoData != null)
              account.LoadImage(settings.LogoData);

            account.IsWellKnownSite = true;
            accounts.Add(account);
          }

          if (accounts.Count == 1)
            Items.Add(accounts[0]);
          else if (accounts.Count > 1)
          {
            // Of several editions of one site, only the SSL one is shown when exactly one uses
            // SSL. For two editions where one uses SSL, one account is added; if both or neither
            // use it, both are added.
            if (accounts.Where(d => d.UseSsl).Count() == 1)
              Items.Add(accounts.Where(d => d.UseSsl).SingleOrDefault());
            else
            {
              foreach (MailAccount account in accounts)
                Items.Add(account);
            }
          }
        }
        // The FixedFolder goes last again, and the working list is released.
        Items.Add(new FixedFolder());
        loadedSites = null;
      }
    }

    /// <summary>
    /// Adds each address element of AddressBook.data in AppData to AddressBook. The collection is
    /// not cleared first, so loading twice adds the entries twice.
    /// </summary>
    public void LoadAddressBook()
    {
      // load the adressess
      string adress_book = AppDataFolder.TrimEnd(new [] { '\\' }) + "\\AddressBook.data";
      if (File.Exists(adress_book))
      {
        XmlDocument  bookDoc = new XmlDocument();
        bookDoc.Load(adress_book);

        XmlNodeList nodes = bookDoc.DocumentElement.SelectNodes("address");
        foreach (XmlNode node in nodes)
        {
          AddressViewModel addr = new AddressViewModel();
          addr.LoadFromXml(node);

          AddressBook.Add(addr);
        }
      }
    }

    /// <summary>
    /// Writes the whole address book to AddressBook.data in AppData. It merges the accounts'
    /// contacts first if that has not happened yet.
    /// </summary>
    public void SaveAddressBook()
    {
      // save the adressess
      string adress_book = AppDataFolder.TrimEnd(new [] { '\\' }) + "\\AddressBook.data";

      if (! addressBookLoaded) MergeAddresses();

      XmlDocument bookDoc = new XmlDocument();
      bookDoc.LoadXml("<mailaddressbook></mailaddressbook>");

      foreach (AddressViewModel address in AddressBook)
      {
        XmlNode node = bookDoc.CreateElement("address");

        // Each entry's kind is stored in a type attribute. A kind outside the three cases leaves
        // the attribute with an empty value.
        XmlAttribute    attr = bookDoc.CreateAttribute("type");
        switch (address.Kind)
        {
          case AddressKind.OutgoingAddress:
            attr.Value = "outgoingAddress";
            break;

          case AddressKind.IncomingAddress:
            attr.Value = "incomingAddress";
            break;

          case AddressKind.AssociatedAddress:
            attr.Value = "associateAddress";
            break;
        }
        node.Attributes.Append(attr);

        address.SaveToXml(node);

        bookDoc.DocumentElement.AppendChild(node);
      }


      // The file is written as indented UTF-8 with four spaces per level. An existing file is
      // overwritten.
      XmlTextWriter writer = new XmlTextWriter(adress_book, Encoding.UTF8);
      writer.Indentation = 4 ;
      writer.Formatting = Formatting.Indented;

      SaveXmlDocument(bookDoc, writer, true);

      writer.Close();
    }

    /// <summary>
    /// Starts the monitor thread unless it is already starting or running. A specific mailbox
    /// starts it only when that mailbox has a positive session expiry. The thread runs in the
    /// background at below-normal priority.
    /// </summary>
    public void StartMonitor(MailAccount mailbox = null)
    {
      if ( mailbox == null || mailbox.SessionExpireMinutes > 0)
      {
        if ( ! monitorStarting && ! monitorRunning)
        {
          monitorStarting = true;
          stopMonitorRequested = false;
          monitorStopping = false;
          monitorThread = new Thread(MonitorLoop);
          monitorThread.IsBackground = true;
          monitorThread.Priority = ThreadPriority.BelowNormal;
          monitorThread.Start();
        }
      }
    }

    // Snapshot Items under the lock before reading any per-item state.
    private bool AllDisconnected
    {
      // True when no account in Items has an active session.
      get
      {
        MailAccount[] cl;
        lock ( SyncRoot )
        {
          cl = mailboxes.ToArray();
        }
        return ! cl.Where(d => d.IsSessionActive).Any();
      }
    }

    /// <summary>
    /// Asks the loop to end only when it is running, the key is not loaded and no session is
    /// active. Otherwise the monitor keeps running to expire idle sessions.
    /// </summary>
    public void StopMonitor()
    {
      if ( monitorRunning )
      {
        if (! keyLoaded && AllDisconnected)
        {
          if ( monitorStopping )
            return;

          monitorStopping      = true;
          stopMonitorRequested = true;
        }
      }
    }

    /// <summary>
    /// Runs about once a second until stopMonitorRequested is set. It disconnects sessions idle
    /// longer than their expiry and locks the key once the unlock timeout has passed. It reads only
    /// plain fields and snapshots, since dependency properties belong to the UI thread.
    /// </summary>
    private void MonitorLoop()
    {
      monitorRunning  = true;
      monitorStarting = false;
      while (! stopMonitorRequested)
      {
        // snapshot Items under the lock
        MailAccount[] cl;
        // Items is copied under SyncRoot, so the UI thread can change the collection while this
        // pass works on the copy.
        lock ( SyncRoot )
        {
          cl = Items.Where(d => !(d is FixedFolder)).ToArray();
        }

        foreach (MailAccount account in cl.Where(d => d.IsSessionActive))
        {
          // With an expiry of 10 minutes and a last activity at 10:00, the session is closed on
          // the first pass after 10:10.
          if ((DateTime.Now - account.LastActivity) > TimeSpan.FromMinutes(account.SessionExpireMinutes))
          {
            // A busy client is left open and its activity time pushed to now, so it is checked
            // again a full expiry period later.
            if (! account.Client.IsBusy)
            {
              account.IsDisconnecting          = true;
              MailAccount mailbox = account;
              Action disconnect = () =>
                 {
                   try
                   {
                     mailbox.Client.Disconnect(true, true);
                   }
                   catch
                   {
                   }
                 };
              // The disconnect runs on the thread pool so a slow server does not delay the loop.
              // Any exception from it is swallowed.
              disconnect.BeginInvoke(null, null);
            }
            else
              account.LastActivity = DateTime.Now;
          }
        }

        if (autoUnloadEnabled && keyLoaded && ! suspendAutoUnload)
        {
          DateTime     now = DateTime.Now;
          // The setting is read as minutes. If unlockedAt is null, the lifted subtraction gives
          // null, the comparison is false and nothing is unloaded.
          if (now - unlockedAt > TimeSpan.FromMinutes(Properties.Settings.Default.__1147243355))
          {
            // Unloading sets IsUnlocked, a dependency property, so it has to run on the UI thread.
            // Invoke blocks this loop until it is done.
            Dispatcher.Invoke(new Action(() => { UnloadMailboxes(cl); }));
          }
        }

        // After the unload keyLoaded is false, so later passes do not unload again until the next
        // unlock.
        Thread.Sleep(1000);
      }
      monitorRunning  = false;
      monitorStopping = false;
    }

    /// <summary>
    /// Forgets the passphrase and clears the stored passwords of the given accounts, except
    /// well-known-site entries, then sets IsUnlocked false, which also asks the monitor to stop. A
    /// locked view model is left as it is.
    /// </summary>
    internal void UnloadMailboxes(MailAccount[] mailboxList)
    {
      // lock the data members and unload the key
      if (IsUnlocked)
      {
        // clear the loaded file if there is any
        passphrase = null;
        foreach (MailAccount account in mailboxList)
        {
          if (account.IsWellKnownSite)
            continue;

          account.ClearPassword();
        }
        IsUnlocked = false;
      }
    }

    /// <summary>
    /// Same rules as the monitor's expiry pass, applied at once to every given account with an
    /// active session: idle clients are disconnected in the background, busy ones only get a fresh
    /// activity time.
    /// </summary>
    internal void DisconnectMailboxes(MailAccount[] mailboxList)
    {
      foreach (MailAccount account in mailboxList.Where(d => d.IsSessionActive))
      {
        if (! account.Client.IsBusy)
        {
          account.IsDisconnecting   = true;
          MailAccount mailbox = account;
          Action disconnect = () =>
             {
               try
               {
                 mailbox.Client.Disconnect(true, true);
               }
               catch
               {
               }
             };
          disconnect.BeginInvoke(null, null);
        }
        else
          account.LastActivity = DateTime.Now;
      }
    }

    /// <summary>
    /// Writes the declaration and the root element tree. Callers close the writer afterwards.
    /// </summary>
    public static void SaveXmlDocument(XmlDocument doc, XmlWriter writer, bool keepFormatting)
    {
      writer.WriteStartDocument();
      WriteXmlNode(doc.DocumentElement, writer, keepFormatting);
    }

    /// <summary>
    /// Copies an element recursively with its attributes. Text and CDATA are always written.
    /// Comments and whitespace are written only with keepFormatting. Any other node type, such as
    /// processing instructions or significant whitespace, is dropped.
    /// </summary>
    protected static void WriteXmlNode(XmlNode node, XmlWriter writer, bool keepFormatting)
    {
      // An element with no namespace is written with its local name only, so no empty namespace
      // declaration is added.
      if (node.NamespaceURI != "")
        writer.WriteStartElement(node.LocalName, node.NamespaceURI);
      else
        writer.WriteStartElement(node.LocalName);

      foreach (XmlAttribute attr in node.Attributes)
      {
        writer.WriteStartAttribute(attr.LocalName, attr.NamespaceURI);
        writer.WriteString(attr.Value);
        writer.WriteEndAttribute();
      }

      foreach (XmlNode child in node.ChildNodes)
      {
        if (child.NodeType == XmlNodeType.Text)
          writer.WriteString(child.InnerText);
        else if (child.NodeType == XmlNodeType.CDATA)
          writer.WriteCData(child.InnerText);
        else if (keepFormatting && child.NodeType == XmlNodeType.Comment)
          writer.WriteComment(child.InnerText);
        else if (keepFormatting && child.NodeType == XmlNodeType.Whitespace)
          writer.WriteWhitespace(child.InnerText);
        else if (child.NodeType == XmlNodeType.Element)
          WriteXmlNode(child, writer, keepFormatting);
      }
      writer.WriteEndElement();
    }

    /// <summary>
    /// Object the file browser in the other AppDomain calls back through. Since it derives from
    /// MarshalByRefObject, it crosses the domain boundary as a reference and its methods run in the
    /// view model's domain.
    /// </summary>
    public class BrowserHostProxy : MarshalByRefObject
    {
      public MailboxViewModel Host;

      /// <summary>
      /// A null lifetime lease means remoting never collects this object while the other domain
      /// still holds its proxy.
      /// </summary>
      public override object InitializeLifetimeService()
      {
        return null;
      }

      public BrowserHostProxy(MailboxViewModel host)
      {
        Host = host;
      }

      public void Set(bool value)
      {
        Host.browserReady = value;
      }

      public bool Get()
      {
        return Host.browserReady;
      }

      /// <summary>
      /// Called from the browser's thread, so the change goes through the host's dispatcher.
      /// Setting IsIdle to true also locks the key through the IsIdle setter.
      /// </summary>
      public void MarkIdle()
      {
        Host.Dispatcher.Invoke(new Action(() =>
        {
          Host.IsIdle = true;
        }));
      }
    }
  }

}
