/*
 * Holds one mail account as a WPF view model: its connection settings, credentials, compose state,
 * local folders and the handlers for its MailClient. LoadFromXml and SaveToXml round-trip the
 * account's attributes, plus a nested smtp element owned by a MailAccountViewModel. EnsureFolders
 * maps the account directory under the mailbox store to MailboxFolder objects. SyncMailbox copies
 * settings into the client and starts an asynchronous list fetch; the client's events then record
 * messages in a dictionary guarded by SyncRoot and change bound collections through UiDispatcher.
 * BuildMessage turns ComposeState and the recipient groups into an outgoing Mime. Replies and
 * forwards quote the original message as text and HTML, or embed it as a sub-message.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Xml;
using Microsoft.Win32;
using NS.MVVM;
using Extra.Mail;
using LumiSoft.Net.Mime;
using GarreLix.Html.Parsers;
using Galrilix.Network.Emails.Properties;

using AppDataModel = GarreLix.Services.AppInfo.Models;


namespace Galrilix.Network.Emails.ViewModels
{
  /// <summary>
  /// One account, exposed as bindable properties. Most setters raise PropertyChanged only when the
  /// value really changes, so redundant assignments from loading or copying cause no extra UI
  /// updates.
  /// </summary>
  public class MailAccount : ObservableViewModel
  {
    #region Internal Type Definitions

    /// <summary>
    /// One line in the log window. IsError is set to true for entries from the client's Trace event
    /// and left false for entries from its Log event.
    /// </summary>
    class LogEntry
    {
      public string Text { get; set; }
      public bool IsError { get; set; }

      public LogEntry() { }
    }

    #endregion


    #region Variables

    /// <summary>
    /// The account's only MailClient. Initialize subscribes to its events once, and SyncMailbox and
    /// SendOutbox overwrite its settings and callbacks before each operation.
    /// </summary>
    MailClient client = new MailClient();

    /// <summary>
    /// True while LoadFromXml, CopyFrom or CopyBasicSettings runs. The RememberPassword setter
    /// checks it, so restoring settings does not open the passphrase editor.
    /// </summary>
    bool isLoading = false;
    /// <summary>
    /// Weak reference to the owning MailboxViewModel. The Mailbox getter returns null before it is
    /// set or after the target is collected; most methods dereference Mailbox without checking.
    /// </summary>
    WeakReference mailboxRef = null;

    string userName;
    /// <summary>
    /// The part of UserName before '@' when UseDefaultUserName is on, otherwise the whole UserName.
    /// The UserName, LocalUserName and UseDefaultUserName setters keep the two in step.
    /// </summary>
    string localUserName;
    string senderName;
    string mailboxStatus;
    string statusText;

    MailAccountViewModel outgoingSettings = null;
    MailAccountViewModel incomingSettings = null;

    string id = null;
    string settingsId = "";
    Uri serviceUri = null;
    string title = Galrilix.Network.Emails.Properties.Resources.__736200055;
    string displayName = null;
    string host = "";
    /// <summary>
    /// Null means the default port for the current SSL mode: 995 with SSL, 110 without. Only a
    /// non-default port is stored here.
    /// </summary>
    int? portOverride = null;
    bool useDefaultUserName = false;
    string password = null;
    /// <summary>
    /// Cipher text of the password as persisted in the 'password' attribute. The literal text
    /// "null" in the XML maps to null here and back.
    /// </summary>
    string encryptedPassword = null;
    bool rememberPassword = true;
    bool useSsl = false;
    int timeoutSeconds = 0;
    string mailboxDir = null;
    public string Tag = null;
    bool keepConnection = false;
    int downloadedCount = 0;
    int totalCount = 0;
    bool isAuthenticating = false;
    bool isBusy = false;
    /// <summary>
    /// Starts true, so a fresh account reports NeedsSetup until LoadFromXml checks for its
    /// directory.
    /// </summary>
    bool folderMissing = true;
    /// <summary>
    /// Cleared at the end of LoadFromXml. While it is true, ToggleConnectCommand restricts toggling
    /// and EditSiteSettings offers all known site settings.
    /// </summary>
    bool needsConfiguration = true;
    /// <summary>
    /// Views 0 and 1 are the only values the view commands produce. Switching to 1 makes the
    /// ViewMode setter start loading inbox pages.
    /// </summary>
    int viewMode = 0;
    /// <summary>
    /// Set by SendOutbox so that OnSendCompleted, the client's Error handler, rebuilds the
    /// secondary pages when the command ends.
    /// </summary>
    bool refreshPending = false;
    int sessionExpireMinutes = 15;
    bool simulateUser = false;
    bool isSessionActive = false;
    int autoDownloadMode = 0;
    bool isOnline = false;
    bool isDirty = false;
    bool isWellKnownSite = false;
    bool isReceivable = true;
    bool remoteSyncDone = false;
    /// <summary>
    /// Stays -1 unless 'msg_fmt_index' holds a valid integer.
    /// </summary>
    int messageFormatIndex = -1;
    CultureInfo markupCulture = null;
    PopMessage currentMessage = null;
    bool noNameWarning = false;

    /// <summary>
    /// Stamped on connect, on every Progress event and at the end of the Error handler.
    /// </summary>
    public DateTime LastActivity;
    /// <summary>
    /// When true, OnFinished switches to view 1 instead of resetting to view 0, then clears the
    /// flag so the switch happens once.
    /// </summary>
    public bool PendingViewSwitch = false;

    /// <summary>
    /// DataContext of the log window. SyncMailbox clears it, and entries are added only through
    /// UiDispatcher.
    /// </summary>
    ObservableCollection<LogEntry> LogEntries = new ObservableCollection<LogEntry>();
    /// <summary>
    /// Messages keyed by the Index the client reports. Client event handlers add to it and
    /// OnMessageStatusChanged looks progress targets up in it, each under SyncRoot.
    /// </summary>
    Dictionary<int, PopMessage> receivedMessages = new Dictionary<int, PopMessage>();
    object SyncRoot = new object();

    #endregion

    #region Service Description

    public MailClient Client
    {
      get { return client; }
    }

    public string EditionName { get; set; }

    public string ServiceDescription { get; set; }

    public BitmapSource Icon { get; set; }

    /// <summary>
    /// Decodes icon bytes with ImageSourceConverter. A decoding exception is swallowed and leaves
    /// Icon as it was; a decoded image that is not a BitmapSource sets Icon to null through the
    /// 'as' cast.
    /// </summary>
    public void LoadImage(byte[] data)
    {
      var converter = new ImageSourceConverter();
      try
      {
        Icon = converter.ConvertFrom(null, null, data) as BitmapSource;
      }
      catch (Exception)
      {
      }
    }

    public ObservableCollection<string> Keywords { get; set; }

    /// <summary>
    /// True while settings have not been loaded or the account directory was not found.
    /// </summary>
    public bool NeedsSetup
    {
      get
      {
        return NeedsConfiguration || FolderMissing;
      }
    }

    /// <summary>
    /// Joins the store root and a relative path with exactly one backslash: root 'D:\Mail\' and
    /// '\acct' give 'D:\Mail\acct'. Needs Mailbox to be set.
    /// </summary>
    public string GetMailboxPath(string relativePath)
    {
      return this.Mailbox.RootStorePath.TrimEnd('\\') + "\\" + relativePath.TrimStart('\\');
    }

    #endregion Service Description


    public MailAccount()
    {
      Initialize();
    }

    /// <summary>
    /// Wires each client event to its handler. Progress has two subscribers: one stamps
    /// LastActivity, the other updates the progress of a single message. The handlers are named
    /// after other events; the event each is attached to decides what it does.
    /// </summary>
    void Initialize()
    {
      client.Connected += new EventHandler<EventArgs>(OnStarted);
      client.Disconnected += new EventHandler<EventArgs>(OnFinished);
      client.Progress += new EventHandler<ProgressEventArgs>(OnProgress);
      client.ListLoaded += new EventHandler<ListEventArgs>(OnMailboxStatus);
      client.MessageDownloaded += new EventHandler<NewMessageEventArgs>(OnMessageImported);
      client.CommandCompleted += new EventHandler<AccountMessageEventArgs>(OnMessageProcessed);
      client.MessageCached += new EventHandler<MessageInfoEventArgs>(OnMessageDataReceived);
      client.MessageReceived += new EventHandler<NewMessageEventArgs>(OnMessageReceived);
      client.Progress += new EventHandler<ProgressEventArgs>(OnMessageStatusChanged);
      client.Error += new EventHandler<FailureEventArgs>(OnSendCompleted);
      client.Log += new EventHandler<StatusEventArgs>(OnFolderRemoved);
      client.Trace += new EventHandler<StatusEventArgs>(OnFolderAdded);

      // Disposes the client when the application exits. The subscription keeps this account
      // reachable from Application.Current for the application's lifetime.
      Application.Current.Exit += new ExitEventHandler(OnApplicationExit);

      // Every account starts with its own settings object, saved under the 'smtp' child element.
      // The property setter also sets its ParentViewModel to this account.
      IncomingSettings = new MailAccountViewModel();
      IncomingSettings.ParentViewModel = this;
    }


    #region Settings

    /// <summary>
    /// Restores the account from an element written by SaveToXml. A missing attribute leaves the
    /// current value, and an unparsable number is ignored. isLoading stays true throughout, so
    /// setters do not prompt for a passphrase. EnsureFolders runs near the end and
    /// NeedsConfiguration is cleared last.
    /// </summary>
    public void LoadFromXml(XmlNode node)
    {
      XmlAttribute att;

      isLoading = true;
      // Reset first, so an element without mailbox_dir is not reported as missing its folder.
      FolderMissing = false;

      att = node.Attributes["id"];
      if (att != null) Id = att.Value;
      // Host, port, SSL and the other connection attributes sit on the same element. A missing
      // default_username attribute sets UseDefaultUserName to false here.
      LoadServerSettings(node, false);

      att = node.Attributes["name"];
      if (att != null)
        Title = att.Value;

      att = node.Attributes["default_name_used"];
      if (att != null)
        DisplayName = att.Value;

      att = node.Attributes["user_name"];
      if (att != null)
        UserName = att.Value;

      // Both name and user_name are read before this block because the rename below depends on
      // them.
      att = node.Attributes["mailbox_dir"];
      if (att != null)
      {
        // The existence check uses the stored value before MailboxDir drops its leading
        // backslashes.
        string dir = this.GetMailboxPath(att.Value);
        MailboxDir = att.Value.TrimStart('\\');

        this.FolderMissing = !System.IO.Directory.Exists(dir);

        // When the directory is named after the title, the account moves to a directory named
        // after the user name. For example, title and mailbox_dir 'Work' with user 'x' move
        // <root>\Work to <root>\x when the old directory exists.
        if (this.MailboxDir == this.Title)
        {
          this.MailboxDir = this.UserName;

          if (!this.FolderMissing)
          {
            string fldr = this.GetMailboxPath(this.UserName);
            Directory.Move(dir, fldr);
          }
        }
      }

      att = node.Attributes["password"];
      // The literal "null" stands for no stored password, matching SaveToXml.
      if (att != null)
        encryptedPassword = att.Value == "null" ? null : att.Value;

      att = node.Attributes["settingsId"];
      if (att != null)
        SettingsId = att.Value == "null" ? null : att.Value;

      att = node.Attributes["msg_fmt_index"];
      int formatIndex;
      if (att != null)
      {
        if (Int32.TryParse(att.Value, out formatIndex))
          MessageFormatIndex = formatIndex;
      }

      att = node.Attributes["html_sig_id"];
      if (att != null && !string.IsNullOrEmpty(att.Value))
      {
        ComposeState.HtmlSignatureText = att.Value;
      }

      att = node.Attributes["text_sig_id"];
      if (att != null && !string.IsNullOrEmpty(att.Value))
      {
        ComposeState.TextSignatureText = att.Value;
      }

      att = node.Attributes["markup_language"];
      int nIndex;
      if (att != null)
      {
        // The number is a culture LCID as written by SaveToXml, for example 1033 for en-US; -1
        // means no markup culture.
        if (int.TryParse(att.Value, out nIndex) && nIndex != -1)
          MarkupCulture = new System.Globalization.CultureInfo(nIndex);
      }

      att = node.Attributes["fwd_envelop_type"];
      if (att != null)
      {
        ForwardType forwardType;
        // Selects the single forward option offered by ComposeState whose Kind matches the stored
        // enum name. A name that does not parse leaves the current option, and a parsed kind with
        // no matching option sets null.
        if (Enum.TryParse<ForwardType>(att.Value, out forwardType))
          ComposeState.ForwardEnvelope = ComposeState.ForwardEnvelopeOptions.Where(d => d.Kind == forwardType).SingleOrDefault();
      }

      att = node.Attributes["reply_include_type"];
      if (att != null)
      {
        ReplyType replyType;
        if (Enum.TryParse<ReplyType>(att.Value, out replyType))
          ComposeState.IncludeReplied = ComposeState.IncludeRepliedOptions.Where(d => d.Kind == replyType).SingleOrDefault();
      }

      // Read after fwd_envelop_type so it lands on the option just chosen. It is skipped when no
      // forward option is selected.
      att = node.Attributes["submessage_download"];
      if (att != null && ComposeState.ForwardEnvelope != null)
      {
        ComposeState.ForwardEnvelope.IsSubMessageActive = att.Value == "true";
      }

      att = node.Attributes["media_inline_disposition"];
      if (att != null)
      {
        // media_inline_disposition is held in ComposeState.IsBusy. ProcessHtmlElement copies that
        // flag into IsInline of embedded local images.
        ComposeState.IsBusy = att.Value == "true";
      }

      att = node.Attributes["no_name_warning"];
      if (att != null)
      {
        NoNameWarning = att.Value == "true";
      }

      // The nested smtp element carries the settings object's own attributes; SaveToXml inserts it
      // as the first child.
      XmlNode smtpNode = node.SelectSingleNode("smtp");
      if (smtpNode != null)
        IncomingSettings.LoadFromXml(smtpNode);

      // EnsureFolders runs before OutgoingSettings is assigned, so InboxFolder exists when that
      // setter walks the inbox message lists.
      EnsureFolders();

      // A configured settings object becomes the outgoing one, which also wires reply and forward
      // actions onto inbox messages.
      if (IncomingSettings.IsConfigured) OutgoingSettings = IncomingSettings;

      isLoading = false;
      NeedsConfiguration = false;
    }

    /// <summary>
    /// Makes sure Inbox and Sent exist under the account directory, then rebuilds Folders from its
    /// immediate subdirectories. Well-known sites and accounts without MailboxDir are skipped.
    /// Names starting with '.' are ignored. Inbox becomes InboxFolder and is selected; Sent is
    /// marked as not receiving; other folders take their directory name as display name.
    /// </summary>
    public void EnsureFolders()
    {
      if (IsWellKnownSite || string.IsNullOrEmpty(MailboxDir))
        return;

      // Trims backslashes at both ends, so 'acct\' and '\acct' both give <root>\acct.
      string root = Mailbox.RootStorePath.TrimEnd('\\') + "\\" + MailboxDir.Trim('\\');

      if (!System.IO.Directory.Exists(root + "\\Inbox"))
        System.IO.Directory.CreateDirectory(root + "\\Inbox");

      if (!System.IO.Directory.Exists(root + "\\Sent"))
        System.IO.Directory.CreateDirectory(root + "\\Sent");

      // Cleared before the scan, so repeated calls, such as the one in EditSiteSettings, do not
      // duplicate folders.
      Folders.Clear();

      string[] dirs = System.IO.Directory.GetDirectories(root);

      foreach (string dir in dirs)
      {
        MailboxFolder fldr = new MailboxFolder();

        string fldrName = dir.TrimEnd('\\');
        // Key is the last path segment: '<root>\acct\Inbox' gives 'Inbox'.
        fldr.Key = fldrName.Substring(fldrName.LastIndexOf('\\') + 1);
        if (fldr.Key.StartsWith("."))
          continue;
        fldr.Account = this;

        Folders.Add(fldr);

        if (fldr.Key == "Inbox")
        {
          InboxFolder = fldr;

          fldr.IsInbox = true;
          fldr.IsSelected = true;
          // The inbox and sent folders take localized names from resources, while the Key stays
          // the directory name used by FindFolder.
          fldr.Name = Galrilix.Network.Emails.Properties.Resources.__1465291265;
        }
        else if (fldr.Key == "Sent")
        {
          fldr.IsReceiving = false;
          fldr.Name = Galrilix.Network.Emails.Properties.Resources.__95267632;
        }
        else
          fldr.Name = fldr.Key;
      }
    }

    /// <summary>
    /// Writes drafts to MsgDrafts.xddb in the account directory, but only when DraftMessage reports
    /// a change. It has the same skip conditions as LoadDrafts.
    /// </summary>
    public void SaveDrafts()
    {
      if (IsWellKnownSite || FolderMissing || string.IsNullOrEmpty(MailboxDir))
        return;

      // Gives the in-memory database an empty message_database root on first use, so DraftMessage
      // always has an element to write into.
      if (MessageDatabase.DocumentElement == null)
        this.MessageDatabase.LoadXml("<message_database></message_database>");

      bool changed = DraftMessage.SaveToXml(MessageDatabase.DocumentElement);

      if (!changed)
        return;

      string dir = this.Mailbox.RootStorePath.TrimEnd('\\') + "\\" + this.MailboxDir.Trim('\\');

      string filename = dir + "\\MsgDrafts.xddb";

      // The file is written as UTF-8 with four-space indentation and closed after SaveXmlDocument
      // returns.
      XmlTextWriter writer = new XmlTextWriter(filename, Encoding.UTF8);
      writer.Indentation = 4;
      writer.Formatting = Formatting.Indented;

      MailboxViewModel.SaveXmlDocument(MessageDatabase, writer, true);
      writer.Close();
    }

    /// <summary>
    /// Loads MsgDrafts.xddb into MessageDatabase and hands its root to DraftMessage. A missing file
    /// leaves both untouched.
    /// </summary>
    public void LoadDrafts()
    {
      if (IsWellKnownSite || FolderMissing || string.IsNullOrEmpty(MailboxDir))
        return;

      string filename =
        Mailbox.RootStorePath.TrimEnd('\\') + "\\" +
        this.MailboxDir.Trim('\\') + "\\" +
        "MsgDrafts.xddb";

      if (System.IO.File.Exists(filename))
      {
        this.MessageDatabase.Load(filename);
        DraftMessage.LoadFromXml(this.MessageDatabase.DocumentElement);
      }
    }

    /// <summary>
    /// Reads the connection attributes. A boolean becomes true only for the exact text "true".
    /// defaultUserName is used only when default_username is absent.
    /// </summary>
    public void LoadServerSettings(XmlNode node, bool defaultUserName = false)
    {
      XmlAttribute att;

      att = node.Attributes["host"];
      if (att != null)
        Host = att.Value;

      att = node.Attributes["port"];
      if (att != null)
      {
        int nVal;
        // Port is applied before UseSsl. The Port setter decides whether the value counts as an
        // override using the SSL mode in effect at that moment.
        if (int.TryParse(att.Value, out nVal)) Port = nVal;
      }

      att = node.Attributes["enable_ssl"];
      if (att != null)
        UseSsl = att.Value == "true";

      att = node.Attributes["default_username"];
      if (att != null)
        UseDefaultUserName = att.Value == "true";
      else
        UseDefaultUserName = defaultUserName;

      att = node.Attributes["receivable"];
      if (att != null)
        IsReceivable = att.Value == "true";

      att = node.Attributes["timeoutvalue"];
      if (att != null)
      {
        int nVal;
        if (int.TryParse(att.Value, out nVal)) TimeoutSeconds = nVal;
      }

      att = node.Attributes["remember_password"];
      if (att != null)
        RememberPassword = att.Value == "true" ? true : false;

      att = node.Attributes["session_expire_minutes"];
      if (att != null)
      {
        int nVal;
        if (int.TryParse(att.Value, out nVal)) SessionExpireMinutes = nVal;
      }

      att = node.Attributes["simulate_user"];
      if (att != null)
        SimulateUser = att.Value == "true" ? true : false;

      att = node.Attributes["wellknownsite"];
      if (att != null)
        IsWellKnownSite = att.Value == "true";

      att = node.Attributes["remote_sync_done"];
      if (att != null)
        RemoteSyncDone = att.Value == "true";
    }

    /// <summary>
    /// Appends the account's attributes to node and inserts an smtp child, mirroring LoadFromXml.
    /// It may create the account directory and re-encrypts passwords first, so it needs an owning
    /// Mailbox and a selected forward and reply option in ComposeState.
    /// </summary>
    public void SaveToXml(XmlNode node)
    {
      XmlAttribute att;

      att = node.OwnerDocument.CreateAttribute("id");
      att.Value = Id;
      node.Attributes.Append(att);

      att = node.OwnerDocument.CreateAttribute("name");
      att.Value = Title;
      node.Attributes.Append(att);

      att = node.OwnerDocument.CreateAttribute("default_name_used");
      // The raw field is written, so the DisplayName fallback to the mailbox default name is not
      // persisted.
      att.Value = displayName == null ? "" : displayName;
      node.Attributes.Append(att);

      att = node.OwnerDocument.CreateAttribute("host");
      att.Value = Host;
      node.Attributes.Append(att);

      att = node.OwnerDocument.CreateAttribute("port");
      // The effective port is written, so a default of 995 or 110 appears explicitly in the XML.
      att.Value = Port.ToString();
      node.Attributes.Append(att);

      att = node.OwnerDocument.CreateAttribute("user_name");
      att.Value = UserName;
      node.Attributes.Append(att);

      att = node.OwnerDocument.CreateAttribute("enable_ssl");
      att.Value = UseSsl ? "true" : "false";
      node.Attributes.Append(att);

      att = node.OwnerDocument.CreateAttribute("default_username");
      att.Value = UseDefaultUserName ? "true" : "false";
      node.Attributes.Append(att);

      att = node.OwnerDocument.CreateAttribute("timeoutvalue");
      att.Value = TimeoutSeconds.ToString();
      node.Attributes.Append(att);

      // mailbox_dir is written only if the directory exists or could be created.
      if (!string.IsNullOrEmpty(MailboxDir))
      {
        string dir = this.GetMailboxPath(MailboxDir);

        if (!System.IO.Directory.Exists(dir))
          System.IO.Directory.CreateDirectory(dir);

        if (System.IO.Directory.Exists(dir))
        {
          att = node.OwnerDocument.CreateAttribute("mailbox_dir");
          att.Value = MailboxDir.TrimStart('\\');
          node.Attributes.Append(att);
        }
      }

      att = node.OwnerDocument.CreateAttribute("remember_password");
      att.Value = RememberPassword ? "true" : "false";
      node.Attributes.Append(att);

      // EncryptPassword changes encryptedPassword only while the mailbox is unlocked. When it is
      // locked, the cipher text loaded earlier is written unchanged.
      EncryptPassword(true);
      att = node.OwnerDocument.CreateAttribute("password");
      att.Value = encryptedPassword == null ? "null" : encryptedPassword;
      node.Attributes.Append(att);

      att = node.OwnerDocument.CreateAttribute("session_expire_minutes");
      att.Value = SessionExpireMinutes.ToString();
      node.Attributes.Append(att);

      att = node.OwnerDocument.CreateAttribute("simulate_user");
      att.Value = SimulateUser ? "true" : "false";
      node.Attributes.Append(att);

      att = node.OwnerDocument.CreateAttribute("wellknownsite");
      att.Value = IsWellKnownSite ? "true" : "false";
      node.Attributes.Append(att);

      att = node.OwnerDocument.CreateAttribute("receivable");
      att.Value = IsReceivable ? "true" : "false";
      node.Attributes.Append(att);

      att = node.OwnerDocument.CreateAttribute("remote_sync_done");
      att.Value = RemoteSyncDone ? "true" : "false";
      node.Attributes.Append(att);

      att = node.OwnerDocument.CreateAttribute("settingsId");
      // A null SettingsId is written as "null", which LoadFromXml turns back into null.
      att.Value = SettingsId == null ? "null" : SettingsId;
      node.Attributes.Append(att);

      #region msg_fmt_index
      att = node.OwnerDocument.CreateAttribute("msg_fmt_index");
      att.Value = MessageFormatIndex.ToString();
      node.Attributes.Append(att);
      #endregion msg_fmt_index

      #region html_sig_id, text_sig_id
      att = node.OwnerDocument.CreateAttribute("html_sig_id");
      att.Value = string.IsNullOrEmpty(ComposeState.HtmlSignatureText) ? "" : ComposeState.HtmlSignatureText;
      node.Attributes.Append(att);

      att = node.OwnerDocument.CreateAttribute("text_sig_id");
      att.Value = string.IsNullOrEmpty(ComposeState.TextSignatureText) ? "" : ComposeState.TextSignatureText;
      node.Attributes.Append(att);
      #endregion html_sig_id, text_sig_id

      #region markup_language
      att = node.OwnerDocument.CreateAttribute("markup_language");
      // A culture is stored by LCID; -1 marks no culture.
      att.Value = MarkupCulture == null ? "-1" : MarkupCulture.LCID.ToString();
      node.Attributes.Append(att);
      #endregion markup_language

      #region compose options
      att = node.OwnerDocument.CreateAttribute("fwd_envelop_type");
      att.Value = ComposeState.ForwardEnvelope.Kind.ToString();
      node.Attributes.Append(att);

      att = node.OwnerDocument.CreateAttribute("reply_include_type");
      att.Value = ComposeState.IncludeReplied.Kind.ToString();
      node.Attributes.Append(att);

      att = node.OwnerDocument.CreateAttribute("submessage_download");
      att.Value = ComposeState.ForwardEnvelope.IsSubMessageActive ? "true" : "false";
      node.Attributes.Append(att);

      att = node.OwnerDocument.CreateAttribute("media_inline_disposition");
      att.Value = ComposeState.IsBusy ? "true" : "false";
      node.Attributes.Append(att);

      att = node.OwnerDocument.CreateAttribute("no_name_warning");
      att.Value = NoNameWarning ? "true" : "false";
      node.Attributes.Append(att);
      #endregion

      // The smtp element goes first among the children. LoadFromXml finds it by name, so its
      // position only affects layout.
      XmlNode smtpNode = node.OwnerDocument.CreateElement("smtp");
      if (node.FirstChild == null)
        node.AppendChild(smtpNode);
      else
        node.InsertBefore(smtpNode, node.FirstChild);

      IncomingSettings.SaveToXml(smtpNode);
    }

    #endregion Settings

    /// <summary>
    /// Returns false here; it is virtual, so a derived type can override it.
    /// </summary>
    public virtual bool CanEdit
    {
      get
      { return false; }
    }

    /// <summary>
    /// The setter wraps even null in a new WeakReference, after which the getter returns null.
    /// </summary>
    public MailboxViewModel Mailbox
    {
      get
      {
        return (mailboxRef == null ? null : mailboxRef.Target as MailboxViewModel);
      }
      set
      {
        mailboxRef = new WeakReference(value);
      }
    }

    /// <summary>
    /// Moves CurrentMessage from the old settings object to the new one. When the new settings'
    /// owning account can receive mail, it points the reply and forward actions and flags of every
    /// message in the inbox's three lists at the new settings. Last, it records this account as the
    /// settings' CurrentViewModel.
    /// </summary>
    public MailAccountViewModel OutgoingSettings
    {
      get { return outgoingSettings; }
      set
      {
        if (outgoingSettings != value)
        {
          if (outgoingSettings != null)
            outgoingSettings.CurrentMessage = null;

          outgoingSettings = value;
          if (outgoingSettings != null)
          {
            outgoingSettings.CurrentMessage = CurrentMessage;
            // ParentViewModel is the account that owns the settings, which can be another account.
            // The walk below needs InboxFolder to be set.
            if (value.ParentViewModel.IsReceivable)
            {
              foreach (var message in InboxFolder.Messages)
              {
                message.ReplyAction = outgoingSettings.ExecuteReply;
                message.ForwardAction = outgoingSettings.ExecuteForward;
                message.CanReply = OutgoingSettings.CanReply;
                message.CanForward = OutgoingSettings.CanForward;
              }

              foreach (var message in InboxFolder.SecondaryMessages)
              {
                message.ReplyAction = outgoingSettings.ExecuteReply;
                message.ForwardAction = outgoingSettings.ExecuteForward;
                message.CanReply = OutgoingSettings.CanReply;
                message.CanForward = OutgoingSettings.CanForward;
              }

              foreach (var message in InboxFolder.PrimaryMessages)
              {
                message.ReplyAction = outgoingSettings.ExecuteReply;
                message.ForwardAction = outgoingSettings.ExecuteForward;
                message.CanReply = OutgoingSettings.CanReply;
                message.CanForward = OutgoingSettings.CanForward;
              }
            }
            outgoingSettings.CurrentViewModel = this;
          }
          RaisePropertyChanged("OutgoingSettings");
        }
      }
    }

    /// <summary>
    /// Compares by reference and raises no PropertyChanged. Any non-null value is re-parented to
    /// this account.
    /// </summary>
    public MailAccountViewModel IncomingSettings
    {
      get { return incomingSettings; }
      set
      {
        if (object.ReferenceEquals(incomingSettings, value) == false)
        {
          incomingSettings = value;
          if (value != null)
            value.ParentViewModel = this;
        }
      }
    }


    #region Account common fields

    /// <summary>
    /// A new GUID string is assigned on the first read when none is set, so the account keeps one
    /// id for its lifetime and SaveToXml always writes a value.
    /// </summary>
    public string Id
    {
      get { return id == null ? id = System.Guid.NewGuid().ToString() : id; }
      set { id = value; }
    }

    public string SettingsId
    {
      get { return settingsId; }
      set { settingsId = value; }
    }

    public Uri ServiceUri
    {
      get { return serviceUri; }
      set
      {
        if (serviceUri != value)
        {
          serviceUri = value;
          RaisePropertyChanged("ServiceUri");
        }
      }
    }

    public string Title
    {
      get { return title; }
      set
      {
        if (title != value)
        {
          title = value;
          RaisePropertyChanged("Title");
        }
      }
    }

    public string DisplayName
    {
      // Falls back to the mailbox's DefaultName when the account has no name of its own; this
      // needs Mailbox.
      get { return string.IsNullOrEmpty(displayName) ? Mailbox.DefaultName : displayName; }
      set
      {
        if (displayName != value)
        {
          displayName = value;
          RaisePropertyChanged("DisplayName");
        }
      }
    }

    public string Host
    {
      get { return host; }
      set
      {
        if (host != value)
        {
          host = value;
          RaisePropertyChanged("Host");
          // DomainName is derived from Host, so it is announced too.
          RaisePropertyChanged("DomainName");
        }
      }
    }

    /// <summary>
    /// Examples: with no override and SSL on, it returns 995; setting 993 under SSL stores 993;
    /// setting 995 under SSL clears the override again.
    /// </summary>
    public int Port
    {
      get
      {
        if (portOverride.HasValue)
          return portOverride.Value;
        else
        {
          if (UseSsl)
            return 995;
          else
            return 110;
        }
      }
      set
      {
        // Compares with the stored override, not the effective port, so setting 995 while the
        // override is null still enters the block and raises Port.
        if (portOverride != value)
        {
          if (UseSsl)
            portOverride = (value == 995 ? (int?)null : value);
          else
            portOverride = (value == 110 ? (int?)null : value);

          RaisePropertyChanged("Port");
        }
      }
    }

    public string UserName
    {
      get { return userName; }
      set
      {
        if (userName != value)
        {
          userName = value;
          RaisePropertyChanged("UserName");
          // With UseDefaultUserName on, 'x@y' gives a local name of 'x'; otherwise the full value
          // is copied.
          if (useDefaultUserName && userName.IndexOf('@') != -1)
            localUserName = userName.Substring(0, userName.IndexOf('@'));
          else
            localUserName = userName;
          RaisePropertyChanged("LocalUserName");
        }
      }
    }

    public string LocalUserName
    {
      get { return localUserName; }
      set
      {
        if (localUserName != value)
        {
          localUserName = value;
          RaisePropertyChanged("LocalUserName");
          if (useDefaultUserName)
            userName = localUserName + "@" + DomainName;
          else
            userName = localUserName;

          RaisePropertyChanged("UserName");
        }
      }
    }

    /// <summary>
    /// A flag that describes that the email address is added domain part automatically.
    /// </summary>
    public bool UseDefaultUserName
    {
      get { return useDefaultUserName; }
      set
      {
        if (useDefaultUserName != value)
        {
          useDefaultUserName = value;
          // Switching on strips the domain from an existing UserName that contains '@'. Switching
          // off copies the full UserName back. UserName itself never changes here.
          if (!string.IsNullOrEmpty(userName))
          {
            if (value)
            {
              if (userName.IndexOf('@') != -1)
                localUserName = userName.Substring(0, userName.IndexOf('@'));
            }
            else
            {
              localUserName = userName;
            }
          }
          RaisePropertyChanged("LocalUserName");
          RaisePropertyChanged("UseDefaultUserName");
        }
      }
    }

    /// <summary>
    /// Returns the last two dot-separated labels of Host: 'pop.a.b' gives 'a.b'. A Host without a
    /// dot is returned unchanged.
    /// </summary>
    public string DomainName
    {
      get
      {
        string[] strs = Host.Split('.');
        if (strs.Length > 1)
        {
          string str = "";
          for (int i = strs.Length - 2; i < strs.Length; i++)
            str += strs[i] + ((i == strs.Length - 1) ? "" : ".");
          return str;
        }
        else
          return Host;
      }
    }

    /// <summary>
    /// A password change needs an unlocked mailbox. When the mailbox is locked, a non-empty value
    /// first opens the passphrase editor and is dropped if the mailbox stays locked; an empty value
    /// passes without a prompt. When it is unlocked, the unlock time is refreshed. A remembered
    /// non-empty password is re-encrypted at once, without the settings object.
    /// </summary>
    public string Password
    {
      get { return password; }
      set
      {
        if (password != value)
        {
          if (!Mailbox.IsUnlocked)
          {
            if (!string.IsNullOrEmpty(value))
            {
              Mailbox.EditPassphrase();
              if (!Mailbox.IsUnlocked)
                return;
            }
          }
          else
            Mailbox.unlockedAt = DateTime.Now;

          password = value;

          if (RememberPassword && !string.IsNullOrEmpty(value))
          {
            EncryptPassword(false);
          }
          RaisePropertyChanged("Password");
        }
      }
    }

    public string EncryptedPassword
    {
      get { return encryptedPassword; }
    }

    /// <summary>
    /// Acts only with RememberPassword. Stored cipher text is decrypted into the Password setter.
    /// With nothing stored, the password is cleared unless keepIfEmpty is set. The settings object
    /// is then decrypted with the same flag.
    /// </summary>
    public void DecryptPassword(bool keepIfEmpty = false)
    {
      if (RememberPassword)
      {
        if (!string.IsNullOrEmpty(encryptedPassword))
        {
          Password = MailboxCrypto.DecryptPassword(Mailbox.Cipher, encryptedPassword);
        }
        else if (!keepIfEmpty)
          Password = "";

        IncomingSettings.DecryptPassword(keepIfEmpty);
      }
    }

    /// <summary>
    /// Clears both the account password and the settings object's password through their setters.
    /// </summary>
    public void ClearPassword()
    {
      Password = "";
      IncomingSettings.ClearPassword();
    }

    /// <summary>
    /// Does nothing while the mailbox is locked. Otherwise encryptedPassword becomes the cipher of
    /// Password, or null when there is no password or it is not remembered. includeSettings also
    /// encrypts the settings object.
    /// </summary>
    public void EncryptPassword(bool includeSettings = true)
    {
      if (Mailbox.IsUnlocked)
      {
        if (!string.IsNullOrEmpty(Password) && RememberPassword)
        {
          encryptedPassword = MailboxCrypto.EncryptPassword(Mailbox.Cipher, Password);
        }
        else
          encryptedPassword = null;

        if (includeSettings)
          IncomingSettings.EncryptPassword();
      }
    }

    public string SenderName
    {
      get { return senderName; }
      set
      {
        if (senderName != value)
        {
          senderName = value;
          RaisePropertyChanged("SenderName");
        }
      }
    }


    public bool RememberPassword
    {
      get { return rememberPassword; }
      set
      {
        if (rememberPassword != value)
        {
          rememberPassword = value;
          RaisePropertyChanged("RememberPassword");
          // Turning it on outside loading, for a mailbox with no passphrase yet, resets the
          // mailbox and opens the passphrase editor before encrypting.
          if (!isLoading && value != false && Mailbox != null && !Mailbox.HasPassphrase)
          {
            Mailbox.RequestReset();
            Mailbox.EditPassphrase();
          }

          // Turning it off does not clear encryptedPassword here; the next EncryptPassword while
          // unlocked sets it to null.
          if (value && !string.IsNullOrEmpty(Password))
            EncryptPassword(true);
        }
      }
    }

    public bool UseSsl
    {
      get { return useSsl; }
      set
      {
        if (useSsl != value)
        {
          useSsl = value;
          // Without an override, switching SSL moves the effective port between 995 and 110. A
          // custom port is kept.
          if (value && !portOverride.HasValue)
            Port = 995;
          else if (!value && !portOverride.HasValue)
            Port = 110;
          RaisePropertyChanged("UseSsl");
        }
      }
    }

    public int TimeoutSeconds
    {
      get { return timeoutSeconds; }
      set
      {
        if (timeoutSeconds != value)
        {
          timeoutSeconds = value;
          RaisePropertyChanged("TimeoutSeconds");
        }
      }
    }

    public string MailboxDir
    {
      get { return mailboxDir; }
      set
      {
        if (mailboxDir != value)
        {
          mailboxDir = value;
          RaisePropertyChanged("MailboxDir");
        }
      }
    }

    public bool KeepConnection
    {
      get { return keepConnection; }
      set
      {
        if (keepConnection != value)
        {
          keepConnection = value;
          RaisePropertyChanged("KeepConnection");
        }
      }
    }

    public string MailboxStatus
    {
      get { return mailboxStatus; }
      set
      {
        if (mailboxStatus != value)
        {
          mailboxStatus = value;
          RaisePropertyChanged("MailboxStatus");
        }
      }
    }

    public string StatusText
    {
      get { return statusText; }
      set
      {
        if (statusText != value)
        {
          statusText = value;
          RaisePropertyChanged("StatusText");
        }
      }
    }

    public int DownloadedCount
    {
      get { return downloadedCount; }
      set
      {
        if (downloadedCount != value)
        {
          downloadedCount = value;
          RaisePropertyChanged("DownloadedCount");
        }
      }
    }

    public int TotalCount
    {
      get { return totalCount; }
      set
      {
        if (totalCount != value)
        {
          totalCount = value;
          RaisePropertyChanged("TotalCount");
        }
      }
    }

    public bool IsAuthenticating
    {
      get { return isAuthenticating; }
      set
      {
        if (isAuthenticating != value)
        {
          isAuthenticating = value;
          RaisePropertyChanged("IsAuthenticating");
        }
      }
    }

    public bool IsBusy
    {
      get { return isBusy; }
      set
      {
        if (isBusy != value)
        {
          isBusy = value;
          RaisePropertyChanged("IsBusy");
        }
      }
    }

    /// <summary>
    /// Plain fields without change notification; NeedsSetup reads both.
    /// </summary>
    public bool FolderMissing
    {
      get { return folderMissing; }
      set { folderMissing = value; }
    }

    public bool NeedsConfiguration
    {
      get { return needsConfiguration; }
      set { needsConfiguration = value; }
    }

    public int ViewMode
    {
      get { return viewMode; }
      set
      {
        if (viewMode != value)
        {
          viewMode = value;
          RaisePropertyChanged("ViewMode");
          // Entering view 1 while connected builds the secondary pages once from
          // SecondaryMessages, drops the primary pages and starts loading. While offline it only
          // loads when no primary pages exist. It needs InboxFolder.
          if (value == 1)
          {
            if (client.IsConnected)
            {
              // SyncMailbox sets SecondaryPages to null, so this branch builds the pages at most
              // once per sync.
              if (InboxFolder.SecondaryPages == null)
              {
                InboxFolder.SecondaryPages = new PagedViewModel();
                InboxFolder.SecondaryPages.LoadMessages(InboxFolder.SecondaryMessages);
                InboxFolder.PrimaryPages = null;
                InboxFolder.LoadMessagesAsync();
              }
            }
            else if (InboxFolder.PrimaryPages == null)
              InboxFolder.LoadMessagesAsync();
          }
        }
      }
    }

    public int SessionExpireMinutes
    {
      get { return sessionExpireMinutes; }
      set
      {
        if (sessionExpireMinutes != value)
        {
          sessionExpireMinutes = value;
          RaisePropertyChanged("SessionExpireMinutes");
        }
      }
    }

    public bool SimulateUser
    {
      get { return simulateUser; }
      set
      {
        if (simulateUser != value)
        {
          simulateUser = value;
          RaisePropertyChanged("SimulateUser");
        }
      }
    }

    /// <summary>Set by the mailbox monitor when it closes an idle session.</summary>
    public bool IsDisconnecting { get; set; }

    // Kept by MailboxDialog while it edits the account.
    public bool ItemsPresent { get; set; }
    public string OriginalMailboxDir { get; set; }
    public ObservableCollection<string> folderMailconfigTemplates = null;

    public bool IsSessionActive
    {
      get { return isSessionActive; }
      set
      {
        if (isSessionActive != value)
        {
          isSessionActive = value;
          RaisePropertyChanged("IsSessionActive");
        }
      }
    }

    public int AutoDownloadMode
    {
      get { return autoDownloadMode; }
      set
      {
        if (autoDownloadMode != value)
        {
          autoDownloadMode = value;
          RaisePropertyChanged("AutoDownloadMode");
          // Mode 1 starts loading inbox messages at once; OnSendCompleted also reloads them after
          // rebuilding the pages.
          if (value == 1)
            InboxFolder.LoadMessagesAsync();
        }
      }
    }

    public bool IsOnline
    {
      get { return isOnline; }
      set
      {
        if (isOnline != value)
        {
          isOnline = value;
          RaisePropertyChanged("IsOnline");
        }
      }
    }

    public virtual bool IsDirty
    {
      get { return isDirty; }
      set
      {
        if (isDirty != value)
        {
          isDirty = value;

          // When the account becomes dirty, OutgoingSettings and the mailbox's shared template
          // view are pointed at this account.
          if (value)
          {
            if (OutgoingSettings != null)
              OutgoingSettings.CurrentViewModel = this;
            Mailbox.MessageTemplates.SourceNode = this;
          }

          RaisePropertyChanged("IsDirty");
        }
      }
    }

    public bool IsWellKnownSite
    {
      get { return isWellKnownSite; }
      set
      {
        if (isWellKnownSite != value)
        {
          isWellKnownSite = value;
          RaisePropertyChanged("IsWellKnownSite");
        }
      }
    }

    public bool IsReceivable
    {
      get { return isReceivable; }
      set
      {
        if (isReceivable != value)
        {
          isReceivable = value;
          RaisePropertyChanged("IsReceivable");
        }
      }
    }

    public bool RemoteSyncDone
    {
      // Reads false for well-known sites whatever the field holds; SaveToXml writes this effective
      // value.
      get { return !IsWellKnownSite && remoteSyncDone; }
      set
      {
        if (remoteSyncDone != value)
        {
          remoteSyncDone = value;
          RaisePropertyChanged("RemoteSyncDone");
        }
      }
    }

    public int MessageFormatIndex
    {
      get { return messageFormatIndex; }
      set
      {
        if (messageFormatIndex != value)
        {
          messageFormatIndex = value;
          RaisePropertyChanged("MessageFormatIndex");
        }
      }
    }

    public CultureInfo MarkupCulture
    {
      get { return markupCulture; }
      set
      {
        // Compares by reference, so an equal but distinct CultureInfo still counts as a change.
        if (!object.ReferenceEquals(markupCulture, value))
        {
          markupCulture = value;
          RaisePropertyChanged("MarkupCulture");
        }
      }
    }

    public PopMessage CurrentMessage
    {
      get { return currentMessage; }
      set
      {
        if (currentMessage != value)
        {
          currentMessage = value;
          RaisePropertyChanged("CurrentMessage");
        }
      }
    }

    public bool NoNameWarning
    {
      get { return noNameWarning; }
      set
      {
        if (noNameWarning != value)
        {
          noNameWarning = value;
          RaisePropertyChanged("NoNameWarning");
        }
      }
    }

    MessageEditorViewModel composeState = null;
    /// <summary>
    /// Created on first read with this account attached and the change handler subscribed. The
    /// setter unsubscribes the previous instance before subscribing the new one. On a first set
    /// before any read, it only creates the handler.
    /// </summary>
    public MessageEditorViewModel ComposeState
    {
      get
      {
        if (composeState == null)
        {
          composeState = new MessageEditorViewModel();
          composeState.Account = this;
          composeStateChangedHandler = new System.ComponentModel.PropertyChangedEventHandler(OnComposeStatePropertyChanged);
          composeState.PropertyChanged += composeStateChangedHandler;
        }
        return composeState;
      }
      set
      {
        if (composeState != value)
        {
          if (composeStateChangedHandler == null)
            composeStateChangedHandler = new PropertyChangedEventHandler(OnComposeStatePropertyChanged);
          else
          {
            if (composeState != null)
              composeState.PropertyChanged -= composeStateChangedHandler;
          }

          composeState = value;

          if (value != null)
            composeState.PropertyChanged += composeStateChangedHandler;

          RaisePropertyChanged("ComposeState");
        }
      }
    }

    PropertyChangedEventHandler composeStateChangedHandler = null;
    /// <summary>
    /// MessageType returns early; other property names fall through without effect.
    /// </summary>
    void OnComposeStatePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      switch (e.PropertyName)
      {
        case "MessageType":
          return;
      }
    }


    /// <summary>
    /// The recipient groups are created on first use. ClearAddresses empties them but never
    /// replaces them.
    /// </summary>
    AddressGroupViewModel toRecipients = null;
    public AddressGroupViewModel ToRecipients
    {
      get
      {
        if (toRecipients == null)
          toRecipients = new AddressGroupViewModel();

        return toRecipients;
      }
    }

    AddressGroupViewModel ccRecipients = null;
    public AddressGroupViewModel CcRecipients
    {
      get
      {
        if (ccRecipients == null)
          ccRecipients = new AddressGroupViewModel();

        return ccRecipients;
      }
    }

    AddressGroupViewModel bccRecipients = null;
    public AddressGroupViewModel BccRecipients
    {
      get
      {
        if (bccRecipients == null)
          bccRecipients = new AddressGroupViewModel();

        return bccRecipients;
      }
    }

    AddressGroupViewModel replyRecipients = null;
    public AddressGroupViewModel ReplyRecipients
    {
      get
      {
        if (replyRecipients == null)
          replyRecipients = new AddressGroupViewModel();

        return replyRecipients;
      }
    }

    AddressGroupViewModel fromRecipients = null;
    public AddressGroupViewModel FromRecipients
    {
      get
      {
        if (fromRecipients == null)
          fromRecipients = new AddressGroupViewModel();

        return fromRecipients;
      }
    }

    #endregion Account common fields

    #region Templates and drafts
    /// <summary>
    /// The template view is shared through the mailbox. Each read re-points its SourceNode at this
    /// account, so the last reader owns it. Returns null without a mailbox.
    /// </summary>
    public MailView MessageTemplates
    {
      get
      {
        if (Mailbox == null)
          return null;

        Mailbox.MessageTemplates.SourceNode = this;
        return Mailbox.MessageTemplates;
      }
    }

    MailView draftView = null;
    /// <summary>
    /// The per-account draft view, created on first use in draft mode with this account as both
    /// source object and source node. SaveDrafts and LoadDrafts go through it.
    /// </summary>
    public MailView DraftMessage
    {
      get
      {
        if (draftView == null)
        {
          draftView = new MailView(ComposeMode.MessageDraft);
          draftView.SourceObject = this;
          draftView.SourceNode = this;
        }
        return draftView;
      }
    }
    #endregion

    /// <summary>
    /// Copies identity and connection settings only: no user name, password, paths or names. The
    /// settings object is replaced by a fresh copy rather than shared; if the other account has
    /// none, this account keeps its own.
    /// </summary>
    public void CopyBasicSettings(MailAccount other)
    {
      isLoading = true;

      Id = other.Id;
      SettingsId = other.SettingsId;

      Host = other.Host;
      Port = other.Port;
      UseSsl = other.UseSsl;
      UseDefaultUserName = other.UseDefaultUserName;
      IsReceivable = other.IsReceivable;
      RememberPassword = other.RememberPassword;

      if (other.IncomingSettings != null)
      {
        IncomingSettings = new MailAccountViewModel();
        IncomingSettings.CopyBasicFrom(other.IncomingSettings);
      }

      isLoading = false;
    }

    public void CopyFrom(MailAccount other)
    {
      isLoading = true;

      // Mailbox is copied first because later setters, such as Password and DisplayName, read it.
      // Password may open the passphrase editor when the mailbox is locked.
      Mailbox = other.Mailbox;
      Id = other.Id;
      SettingsId = other.SettingsId;
      Title = other.Title;
      EditionName = other.EditionName;
      // other.DisplayName may be the mailbox default, in which case the copy stores it as its own
      // name.
      DisplayName = other.DisplayName;
      Host = other.Host;
      Port = other.Port;
      UserName = other.UserName;
      Password = other.Password;
      UseSsl = other.UseSsl;
      UseDefaultUserName = other.UseDefaultUserName;
      SenderName = other.SenderName;
      RememberPassword = other.RememberPassword;
      SimulateUser = other.SimulateUser;
      MailboxDir = other.MailboxDir;
      TimeoutSeconds = other.TimeoutSeconds;
      SessionExpireMinutes = other.SessionExpireMinutes;
      IsOnline = other.IsOnline;
      IsWellKnownSite = other.IsWellKnownSite;
      IsReceivable = other.IsReceivable;
      NeedsConfiguration = other.NeedsConfiguration;
      MessageFormatIndex = other.MessageFormatIndex;
      MarkupCulture = other.MarkupCulture;
      RemoteSyncDone = other.RemoteSyncDone;

      // The copied settings object is new and parented to this account; when the other account has
      // none, this account ends up with none either.
      if (other.IncomingSettings != null)
      {
        IncomingSettings = new MailAccountViewModel();
        IncomingSettings.CopyFrom(other.IncomingSettings);
        IncomingSettings.ParentViewModel = this;
      }
      else
        IncomingSettings = null;

      isLoading = false;
    }


    #region Create messages

    /// <summary>
    /// Builds the outgoing Mime from ComposeState and the recipient groups. Forward mode needs an
    /// original and returns null without one. A forward either embeds the original as a sub-message
    /// or quotes it; a reply quotes it unless NothingInOld is chosen. Returns null when no body
    /// could be built. Resources.Culture is switched to MarkupCulture for the localized prefixes
    /// and labels and restored before each return.
    /// </summary>
    public Mime BuildMessage(Mime original = null)
    {
      CultureInfo savedCulture = Resources.Culture;
      if (MarkupCulture != null)
        Resources.Culture = MarkupCulture;

      AddressList from = new AddressList();
      // An explicit From group wins. Otherwise one address is built from DisplayName and
      // SenderName, or UserName when no sender name is set.
      if (FromRecipients.ToAddressList() != null)
        from = FromRecipients.ToAddressList();
      else
      {
        // When neither the mailbox nor the account has a name, the user is asked unless the
        // warning is suppressed; if it is suppressed, the first non-empty contact alias becomes
        // DisplayName.
        if (!NoNameWarning)
        {
          if (string.IsNullOrEmpty(Mailbox.DefaultName) && string.IsNullOrEmpty(displayName))
            AskForNames();
        }
        else
        {
          if (string.IsNullOrEmpty(Mailbox.DefaultName) && string.IsNullOrEmpty(displayName))
          {
            if (ContactNames.Count > 0)
              DisplayName = ContactNames.Where(d => !string.IsNullOrEmpty(d)).FirstOrDefault();
          }
        }
        from.Add(new MailboxAddress(DisplayName, !string.IsNullOrEmpty(SenderName) ? SenderName : UserName));
      }

      Mime message = null;
      List<Mime.AttachmentData> attachments = null;
      // Composer attachments are converted first; the quoting steps may add to this list or create
      // it.
      if (ComposeState.Attachments.Count > 0)
      {
        var list = new List<Mime.AttachmentData>();
        foreach (EmailAttachment attachment in ComposeState.Attachments)
          list.Add(attachment.ToAttachmentData(null));
        attachments = list;
      }

      string subject = null;
      if (ComposeState.Mode == MessageEditMode.ForwardMessage)
      {
        if (original == null)
        {
          Resources.Culture = savedCulture;
          return null;
        }

        // A resource prefix is added to the forward subject only once: a subject that already
        // starts with it is kept as is.
        if (original.MainEntity.Subject == null)
          subject = Resources._799584538;
        else
          subject = original.MainEntity.Subject.StartsWith(Resources._799584538) ? original.MainEntity.Subject : Resources._799584538 + original.MainEntity.Subject;

        // SubMessage forwarding embeds the original's bytes as a message part, with its Message-ID
        // stripped of angle brackets, and sends the composer body unchanged. IsSubMessageActive is
        // passed as the third argument.
        if (ComposeState.ForwardEnvelope.Kind == ForwardType.SubMessage)
        {
          var subMessage = new Mime.SubMessageData(
            string.IsNullOrEmpty(original.MainEntity.MessageID) ? null : original.MainEntity.MessageID.Trim("<>".ToCharArray()),
            original.ToByteData(),
            ComposeState.ForwardEnvelope.IsSubMessageActive);

          switch (ComposeState.MessageType.Kind)
          {
            case EditorKind.PlainTextMessage:
              message = Mime.CreateSimple(from, ToRecipients.ToAddressList(), ComposeState.Subject, ComposeState.FullBody, null, attachments == null ? null : attachments.ToArray(), subMessage);
              break;
            case EditorKind.RichTextMessage:
              // A rich forward builds a full HTML page from the style sheets and the editor body.
              // text collects a plain rendering for the text part. Errors appear in a message box
              // and leave message null.
              try
              {
                StringBuilder text = null;
                string html = "<!DOCTYPE html>\r\n<html>\r\n";
                html += "<header>\r\n    <meta charset=\"utf-8\" />\r\n";
                html = AppendStyleSheets(html);
                html += "</header>\r\n";
                html += "<body>\r\n";
                html = AppendEditorBody(html, ref text, ref attachments);
                html += "\r\n</body>\r\n</html>";
                message = Mime.CreateSimple(from, ToRecipients.ToAddressList(), ComposeState.Subject, text == null ? null : text.ToString(), html, attachments == null ? null : attachments.ToArray(), subMessage);
              }
              catch (Exception ex)
              {
                MessageBox.Show(ex.Message);
              }
              break;
          }
        }
        else
        {
          // Other forward kinds quote the original inline. isForward true adds To and Cc lines to
          // the quote header.
          switch (ComposeState.MessageType.Kind)
          {
            case EditorKind.PlainTextMessage:
              StringBuilder quoted = QuoteOriginalText(original, new StringBuilder(ComposeState.PlainBody), true, ref attachments, true);
              message = Mime.CreateSimple(from, ToRecipients.ToAddressList(), ComposeState.Subject, quoted.ToString(), null, attachments == null ? null : attachments.ToArray(), null);
              break;
            case EditorKind.RichTextMessage:
              try
              {
                message = CreateRichMessage(from, original, true, true, ref attachments, null);
              }
              catch (Exception ex)
              {
                MessageBox.Show(ex.Message);
              }
              break;
          }
        }
      }
      else
      {
        // A reply with a blank subject takes the original's subject, with a reply prefix added
        // once. Without an original, the composer subject is used.
        if (string.IsNullOrWhiteSpace(ComposeState.Subject) && original != null)
        {
          if (original.MainEntity.Subject == null)
            subject = Resources.__1298018881;
          else
            subject = original.MainEntity.Subject.StartsWith(Resources.__1298018881) ? original.MainEntity.Subject : Resources.__1298018881 + original.MainEntity.Subject;
        }
        else
          subject = ComposeState.Subject;

        Mime.SubMessageData subMessage = null;
        // AnythingInOld replies also carry the original's first message/rfc822 part as a
        // sub-message. It is marked active when that part had an attachment disposition.
        if (ComposeState.Mode == MessageEditMode.ReplyMessage && ComposeState.IncludeReplied.Kind == ReplyType.AnythingInOld)
        {
          var entities = original.FindEnities(MediaType_enum.Message_rfc822);
          if (entities.Count() > 0)
          {
            MimeEntity entity = entities.FirstOrDefault();
            if (entity != null)
            {
              subMessage = new Mime.SubMessageData(
                string.IsNullOrEmpty(original.MainEntity.MessageID) ? null : original.MainEntity.MessageID.Trim("<>".ToCharArray()),
                entity.Data,
                entity.ContentDisposition == ContentDisposition_enum.Attachment);
            }
          }
        }

        // Quoting needs an original and any include mode other than NothingInOld.
        bool quote = original != null && ComposeState.IncludeReplied.Kind != ReplyType.NothingInOld;

        switch (ComposeState.MessageType.Kind)
        {
          case EditorKind.PlainTextMessage:
            if (!quote)
              message = Mime.CreateSimple(from, ToRecipients.ToAddressList(), ComposeState.Subject, ComposeState.FullBody, null, attachments == null ? null : attachments.ToArray(), subMessage);
            else
            {
              StringBuilder quoted = QuoteOriginalText(original, new StringBuilder(ComposeState.PlainBody), true, ref attachments, false);
              message = Mime.CreateSimple(from, ToRecipients.ToAddressList(), ComposeState.Subject, quoted.ToString(), null, attachments == null ? null : attachments.ToArray(), subMessage);
            }
            break;
          case EditorKind.RichTextMessage:
            try
            {
              message = CreateRichMessage(from, original, quote, false, ref attachments, subMessage);
            }
            catch (Exception ex)
            {
              MessageBox.Show(ex.Message);
            }
            break;
        }
      }

      if (message == null)
      {
        Resources.Culture = savedCulture;
        return null;
      }

      // The prefixed subject computed above replaces the composer subject that CreateSimple
      // received.
      message.MainEntity.Subject = subject != null ? subject : ComposeState.Subject;
      string name = DisplayName;
      // When the settings are used by an account other than their owner, a Sender is set: the
      // owner's address if the owner can receive mail, otherwise the configured sender address.
      // The From addresses are also copied into Reply-To.
      if (OutgoingSettings.CurrentViewModel != OutgoingSettings.ParentViewModel)
      {
        if (OutgoingSettings.ParentViewModel.IsReceivable)
        {
          string parentName = OutgoingSettings.ParentViewModel.DisplayName;
          message.MainEntity.Sender = new MailboxAddress(
            !string.IsNullOrEmpty(OutgoingSettings.SenderDisplayName) ? OutgoingSettings.SenderDisplayName : parentName,
            string.IsNullOrEmpty(OutgoingSettings.ParentViewModel.SenderName) ? OutgoingSettings.ParentViewModel.UserName : OutgoingSettings.ParentViewModel.SenderName);
        }
        else if (!string.IsNullOrEmpty(OutgoingSettings.SenderAddress))
          message.MainEntity.Sender = new MailboxAddress(!string.IsNullOrEmpty(OutgoingSettings.SenderDisplayName) ? OutgoingSettings.SenderDisplayName : name, OutgoingSettings.SenderAddress);

        if (message.MainEntity.ReplyTo == null)
          message.MainEntity.ReplyTo = new AddressList();
        foreach (MailboxAddress address in from)
          message.MainEntity.ReplyTo.Add(address);
      }

      // With more than one From address a Sender is chosen from the settings' sender address or
      // the owning account. With one address, a configured sender address is still used.
      if (from.Count > 0)
      {
        message.MainEntity.From = from;
        if (message.MainEntity.Sender == null)
        {
          if (from.Count > 1)
          {
            if (!string.IsNullOrEmpty(OutgoingSettings.SenderAddress))
              message.MainEntity.Sender = new MailboxAddress(!string.IsNullOrEmpty(OutgoingSettings.SenderDisplayName) ? OutgoingSettings.SenderDisplayName : name, OutgoingSettings.SenderAddress);
            else
            {
              string parentName = OutgoingSettings.ParentViewModel.DisplayName;
              message.MainEntity.Sender = new MailboxAddress(
                !string.IsNullOrEmpty(OutgoingSettings.SenderDisplayName) ? OutgoingSettings.SenderDisplayName : parentName,
                string.IsNullOrEmpty(OutgoingSettings.ParentViewModel.SenderName) ? OutgoingSettings.ParentViewModel.UserName : OutgoingSettings.ParentViewModel.SenderName);
            }
          }
          else if (!string.IsNullOrEmpty(OutgoingSettings.SenderAddress))
            message.MainEntity.Sender = new MailboxAddress(!string.IsNullOrEmpty(OutgoingSettings.SenderDisplayName) ? OutgoingSettings.SenderDisplayName : name, OutgoingSettings.SenderAddress);
        }
      }

      // Last fallback for a Sender when From stayed empty.
      if (message.MainEntity.Sender == null && !string.IsNullOrEmpty(OutgoingSettings.SenderAddress))
        message.MainEntity.Sender = new MailboxAddress(!string.IsNullOrEmpty(OutgoingSettings.SenderDisplayName) ? OutgoingSettings.SenderDisplayName : name, OutgoingSettings.SenderAddress);

      if (ToRecipients.ToAddressList() != null)
        message.MainEntity.To = ToRecipients.ToAddressList();
      if (CcRecipients.ToAddressList() != null)
        message.MainEntity.Cc = CcRecipients.ToAddressList();
      if (BccRecipients.ToAddressList() != null)
        message.MainEntity.Bcc = BccRecipients.ToAddressList();

      // Explicit reply recipients are appended to any Reply-To set above. Otherwise the settings'
      // ReplyToAddress is parsed and appended.
      if (ReplyRecipients.ToAddressList() != null)
      {
        if (message.MainEntity.ReplyTo == null)
          message.MainEntity.ReplyTo = ReplyRecipients.ToAddressList();
        else
        {
          foreach (MailboxAddress address in ReplyRecipients.ToAddressList())
            message.MainEntity.ReplyTo.Add(address);
        }
      }
      else if (!string.IsNullOrEmpty(OutgoingSettings.ReplyToAddress))
      {
        AddressList replyTo = message.MainEntity.ReplyTo == null ? new AddressList() : message.MainEntity.ReplyTo;
        replyTo.Add(MailboxAddress.Parse(OutgoingSettings.ReplyToAddress));
        message.MainEntity.ReplyTo = replyTo;
      }

      message.MainEntity.Date = DateTime.Now;

      // Threading headers for replies: In-Reply-To is the original's Message-ID, and References
      // extends the original's chain. For example, References '<a> <b>' and Message-ID '<c>' give
      // '<a> <b> <c>'. Without a References field, the chain starts from the original's
      // In-Reply-To, when present, followed by its Message-ID.
      if (original != null && ComposeState.Mode == MessageEditMode.ReplyMessage && !string.IsNullOrEmpty(original.MainEntity.MessageID))
      {
        message.MainEntity.InReplyTo = original.MainEntity.MessageID;
        HeaderField references = original.MainEntity.Header.GetFirst("References:");
        if (references == null)
        {
          if (original.MainEntity.InReplyTo == null)
            references = new HeaderField("References:", original.MainEntity.MessageID);
          else
            references = new HeaderField("References:", original.MainEntity.InReplyTo + " " + original.MainEntity.MessageID);
        }
        else
          references.Value = references.Value + " " + original.MainEntity.MessageID;
        message.MainEntity.Header.Add(references);
      }

      // X-Priority is the numeric value of the chosen priority kind, or 3 when none is chosen.
      HeaderField field = new HeaderField("X-Priority:", ComposeState.Priority == null ? "3" : ((int)ComposeState.Priority.Kind).ToString());
      message.MainEntity.Header.Add(field);
      // A fixed X-Mailer header naming the sending program.
      field = new HeaderField("X-Mailer:", "Mail-Aggregation-Manager (http://www.vendor.example;http://www.vendor-gateway.example)");
      message.MainEntity.Header.Add(field);

      Resources.Culture = savedCulture;
      return message;
    }

    /// <summary>
    /// Builds an HTML message from the editor body, optionally followed by a quoted copy of the
    /// original. The plain alternative is the editor text followed by a text quote. Style and
    /// script elements taken from the original are inserted into the head once the quote has been
    /// appended.
    /// </summary>
    private Mime CreateRichMessage(AddressList from, Mime original, bool quote, bool isForward, ref List<Mime.AttachmentData> attachments, Mime.SubMessageData subMessage)
    {
      StringBuilder text = null;
      string quoteClass = "___IncludedInReply___";
      string headerClass = "___IncludedInReplyHeader___";

      string html = "<!DOCTYPE html>\r\n<html>\r\n";
      html += "<head>\r\n    <meta charset=\"utf-8\" />\r\n";
      if (quote)
        html = AppendQuoteStyles(html, quoteClass, headerClass);
      html = AppendStyleSheets(html);
      // Offset just before '</head>'. body starts as a copy of html, so the offset stays valid for
      // InsertHeadElements.
      int headEnd = html.Length;
      html += "</head>\r\n";
      html += "<body>\r\n";
      html = AppendEditorBody(html, ref text, ref attachments);

      if (!quote)
      {
        html += "\r\n</body>\r\n</html>";
        return Mime.CreateSimple(from, ToRecipients.ToAddressList(), ComposeState.Subject, text == null ? null : text.ToString(), html, attachments == null ? null : attachments.ToArray(), subMessage);
      }

      // The text quote feeds only the plain alternative. Attachments it collects are discarded by
      // the Clear below, and QuoteOriginalHtml gathers them again.
      List<Mime.AttachmentData> quotedAttachments = null;
      // Appends to the same builder as the editor text, so quotedText is the editor text followed
      // by the quote.
      StringBuilder quotedText = QuoteOriginalText(original, text, false, ref quotedAttachments, isForward);
      StringBuilder body = new StringBuilder(html);
      List<HtmlElement_> styles = null;
      List<HtmlElement_> scripts = null;
      if (quotedAttachments != null)
        quotedAttachments.Clear();
      QuoteOriginalHtml(original, body, headerClass, quoteClass, ref quotedAttachments, ref styles, ref scripts, isForward);
      if (quotedAttachments != null && quotedAttachments.Count > 0)
      {
        if (attachments == null)
          attachments = quotedAttachments;
        else
          attachments.AddRange(quotedAttachments);
      }
      InsertHeadElements(body, headEnd, styles, scripts);
      body.Append("\r\n</body>\r\n</html>");
      return Mime.CreateSimple(from, ToRecipients.ToAddressList(), ComposeState.Subject, quotedText == null ? null : quotedText.ToString(), body.ToString(), attachments == null ? null : attachments.ToArray(), subMessage);
    }

    /// <summary>
    /// Adds a style block for the quote container and its header, keyed to the two class names
    /// passed in.
    /// </summary>
    private static string AppendQuoteStyles(string html, string quoteClass, string headerClass)
    {
      return html +
        "\r\n    <style type=\"text/css\">\r\n        div." + quoteClass +
        " {\r\n    \t    margin-left: 5px;\r\n    \t    margin-top:0px;\r\n    \t    border-top:0px;\r\n    \t    border-left-color: #C0C0C0;\r\n    \t    border-left-width: 5px;\r\n    \t    border-left-style: solid;\r\n    \t    background: #f7f7f7;\r\n    \t    padding-left: 2px;\r\n    \t    display:block;\r\n        }\r\n        div." + headerClass +
        " {\r\n    \t    background: #eeeeee;\r\n    \t    margin-left: 0px;\r\n    \t    margin-bottom: 0px;\r\n    \t    border-bottom-style: solid;\r\n    \t    border-bottom-width: 1px;\r\n    \t    border-bottom-color: #66CCFF;\r\n    \t    padding-bottom: 3px;\r\n    \t    padding-top: 1px;\r\n    \t    display:block;\r\n        }\r\n        div." + headerClass +
        " p {\r\n    \t    font-size: 13px;\r\n    \t    line-height: 13px;\r\n    \t    margin-bottom: 8px;\r\n    \t    margin-top: 8px;\r\n        }\r\n    </style>\r\n";
    }

    /// <summary>
    /// Appends the editor HTML, plus the signature wrapped in a div, to html. ProcessHtmlElement
    /// walks each top-level element before its HTML is taken, so local image sources are already
    /// rewritten to cid: or data: URLs. The same walk fills text with a plain rendering. Only
    /// top-level element nodes are copied.
    /// </summary>
    private string AppendEditorBody(string html, ref StringBuilder text, ref List<Mime.AttachmentData> attachments)
    {
      if (!string.IsNullOrWhiteSpace(ComposeState.HtmlBody))
      {
        HtmlParser parser = new HtmlParser();
        HtmlNodeCollection nodes;
        if (ComposeState.Signature == null || string.IsNullOrWhiteSpace(ComposeState.Signature.Text))
          nodes = parser.Parse(ComposeState.HtmlBody);
        else
        {
          string body = ComposeState.HtmlBody;
          // A signature without its own style gets the fixed signature class; one with a style has
          // it set inline on the div.
          if (string.IsNullOrWhiteSpace(ComposeState.Signature.Style))
            body += "\r\n<div class=\"___clsSignature___\">\r\n";
          else
            body = body + "\r\n<div style=\"" + ComposeState.Signature.Style + "\">\r\n";
          body += ComposeState.Signature.Text;
          body += "\r\n</div>\r\n";
          nodes = parser.Parse(body);
        }

        foreach (HtmlNode_ node in nodes)
        {
          if (node.IsElement())
          {
            ProcessHtmlElement(node as HtmlElement_, ref text, ref attachments);
            html += node.HTML;
          }
        }
      }
      return html;
    }

    /// <summary>
    /// Inserts the original's styles, then its scripts, at position. A style element without href
    /// is re-emitted as a style block, and a link only when its rel is stylesheet. A script with
    /// src becomes an external reference; other scripts are inlined. position is advanced past the
    /// style block so the scripts follow it.
    /// </summary>
    private static void InsertHeadElements(StringBuilder html, int position, List<HtmlElement_> styles, List<HtmlElement_> scripts)
    {
      string block;
      if (styles != null && styles.Count > 0)
      {
        block = "";
        foreach (HtmlElement_ style in styles)
        {
          if (style.Attributes["href"] == null && style.Name.ToLower() == "style")
          {
            block += "\r\n<style type=\"text/css\">\r\n" + style.Text + "\r\n</style>";
          }
          else if (style.Name.ToLower() == "link" && style.Attributes["rel"] != null && style.Attributes["rel"].Value.ToLower() == "stylesheet")
          {
            block += "\r\n<link href=\"" + style.Attributes["href"].Value + "\" rel=\"stylesheet\" type=\"text/css\" />";
          }
        }
        html.Insert(position, block);
        position += block.Length;
      }

      if (scripts != null && scripts.Count > 0)
      {
        block = "";
        foreach (HtmlElement_ script in scripts)
        {
          if (script.Attributes["src"] == null)
          {
            block += "\r\n<script type=\"text/javascript\">";
            block = block + script.Text + "\r\n</script>";
          }
          else
          {
            block = block + "\r\n<script src=\"" + script.Attributes["src"].Value + "\" type=\"text/javascript\" />";
          }
        }
        html.Insert(position, block);
      }
    }

    private string AppendStyleSheets(string html)
    {
      if (ComposeState.CssGroup != null)
      {
        foreach (TemplateReference css in ComposeState.CssGroup.Rules)
        {
          string reference = css.Reference.ToLower();
          if (reference.StartsWith("http://") || reference.StartsWith("/local/html/") || reference.StartsWith("css/"))
            html = html + "    <link href=\"" + css.Reference + "\" rel=\"stylesheet\" type=\"text/css\" />\r\n";
          else if (reference.StartsWith("file:///"))
          {
            Uri uri = new Uri(css.Reference);
            if (System.IO.File.Exists(uri.LocalPath))
            {
              string file = uri.LocalPath;
              // For example, application folder 'C:\App' and file 'C:\App\local\html\css\x.css'
              // give the href '/local/html/css/x.css'.
              if (file.ToLower().StartsWith(MailboxViewModel.ApplicationFolder.ToLower().TrimEnd('\\') + "\\"))
              {
                file = file.Substring(MailboxViewModel.ApplicationFolder.TrimEnd('\\').Length);
                html = html + "    <link href=\"" + file.Replace('\\', '/') + "\" rel=\"stylesheet\" type=\"text/css\" />\r\n";
              }
              else
              {
                html += "    <style type=\"text/css\" >\r\n";
                StringBuilder sb = new StringBuilder();
                ReadCssFile(file, sb);
                html = html + sb.ToString();
                html += "    </style>\r\n";
              }
            }
          }
        }
      }
      else
      {
        string file = MailboxViewModel.ApplicationFolder.TrimEnd('\\') + "\\local\\html\\css\\content.css";
        if (System.IO.File.Exists(file))
        {
          html += "    <style type=\"text/css\" >\r\n";
          StringBuilder sb = new StringBuilder();
          ReadCssFile(file, sb);
          html = html + sb.ToString();
          html += "    </style>\r\n";
        }
      }
      return html;
    }

    /// <summary>
    /// True for parts with attachment disposition that are not in the original's
    /// IdentifiableEntities and are not embedded messages; these are carried along when forwarding
    /// or including everything.
    /// </summary>
    private static bool IsPlainAttachment(Mime original, MimeEntity entity)
    {
      return !original.IdentifiableEntities.Contains(entity)
        && entity.ContentDisposition == ContentDisposition_enum.Attachment
        && entity.ContentType != MediaType_enum.Message_rfc822;
    }

    /// <summary>
    /// Copies the part's bytes and media type. The name is the first available of disposition file
    /// name, description and content-type name, or '???', prefixed with 'c:\'.
    /// </summary>
    private static Mime.AttachmentData CreateAttachmentData(MimeEntity entity)
    {
      Mime.AttachmentData data = new Mime.AttachmentData();
      data.databf = entity.Data;
      data.fileName = "c:\\" + (entity.ContentDisposition_FileName ?? entity.ContentDescription ?? entity.ContentType_Name ?? "???");
      data.IsRelated = false;
      data.mediaType = entity.ContentType;
      return data;
    }

    /// <summary>
    /// Writes the text quote banner: From and Subject, then To and Cc for forwards when present,
    /// then Date. Each line starts with '&gt;' and uses a label from resources.
    /// </summary>
    private static void AppendQuoteHeader(StringBuilder sb, Mime original, bool isForward)
    {
      sb.Append("\r\n\r\n----------------------- " + Resources.__1244712359 + " -------------------------------");
      sb.Append("\r\n>" + Resources._30733520 + ": " + original.MainEntity.From.ToAddressListView());
      sb.Append("\r\n>" + Resources._1124294266 + ": " + original.MainEntity.Subject);
      if (isForward)
      {
        if (original.MainEntity.To != null)
          sb.Append("\r\n>" + Resources.__2066771225 + ": " + original.MainEntity.To.ToAddressListView());
        if (original.MainEntity.Cc != null)
          sb.Append("\r\n>" + Resources._230893150 + ": " + original.MainEntity.Cc.ToAddressListView());
      }
      sb.Append("\r\n>" + Resources._708670321 + ": " + original.MainEntity.Date + "\r\n\r\n");
    }

    /// <summary>
    /// Appends a '&gt;'-quoted copy of the original to text, or to a new builder when text is null,
    /// and returns it. A plain-text body is quoted line by line. An HTML-only body is first
    /// flattened by ProcessHtmlElement and then quoted with runs of blank lines collapsed. An
    /// original with neither body returns the builder unchanged, without a header.
    /// </summary>
    private StringBuilder QuoteOriginalText(Mime original, StringBuilder text, bool plain, ref List<Mime.AttachmentData> attachments, bool isForward = false)
    {
      StringBuilder sb = text == null ? new StringBuilder() : text;
      StringReader reader;
      string line;

      if (!string.IsNullOrEmpty(original.BodyText))
      {
        reader = new StringReader(original.BodyText);
        AppendQuoteHeader(sb, original, isForward);
        line = reader.ReadLine();
        while (line != null)
        {
          sb.Append(">" + line + "\r\n");
          line = reader.ReadLine();
        }
        reader.Close();
      }
      else if (!string.IsNullOrEmpty(original.BodyHtml))
      {
        List<Mime.AttachmentData> ignored = null;
        HtmlParser parser = new HtmlParser();
        HtmlNodeCollection nodes = parser.Parse(original.BodyHtml);
        HtmlElement_ body = null;
        foreach (HtmlNode_ node in nodes)
        {
          if (node is HtmlElement_)
          {
            // Stops at the first top-level element that contains a body; without one, all
            // top-level elements are flattened.
            body = (node as HtmlElement_).SearchElement("body");
            if (body != null)
              break;
          }
        }

        StringBuilder bodyText = null;
        if (body == null)
        {
          foreach (HtmlNode_ node in nodes)
          {
            if (node.IsElement())
              ProcessHtmlElement(node as HtmlElement_, ref bodyText, ref ignored);
          }
        }
        else
          ProcessHtmlElement(body, ref bodyText, ref ignored);

        reader = new StringReader(bodyText != null ? bodyText.ToString() : "");
        AppendQuoteHeader(sb, original, isForward);

        // blankLines counts consecutive blank lines, and only the first of a run is kept: lines
        // 'a', '', '', 'b' give 'a', '', 'b'. Each kept line is trimmed at the start and prefixed
        // with '>  '.
        int blankLines = 0;
        line = reader.ReadLine();
        while (line != null)
        {
          if (string.IsNullOrWhiteSpace(line))
            blankLines++;
          else
            blankLines = 0;
          if (blankLines <= 1)
            sb.Append(">  " + line.TrimStart() + "\r\n");
          line = reader.ReadLine();
        }
        reader.Close();

        // The original's plain attachments come along only for forwards or when everything is
        // included, and only on this HTML path.
        if (isForward || ComposeState.IncludeReplied.Kind == ReplyType.AnythingInOld)
        {
          foreach (MimeEntity entity in original.Attachments.Where(d => IsPlainAttachment(original, d)))
          {
            if (attachments == null)
              attachments = new List<Mime.AttachmentData>();
            attachments.Add(CreateAttachmentData(entity));
          }
        }
      }
      return sb;
    }

    /// <summary>
    /// Appends an HTML quote of the original to html: a header div, then the nodes of the
    /// original's body. A plain-text original is wrapped in a pre element first. Head style, link
    /// and script elements are collected for InsertHeadElements. Images in the quoted content are
    /// matched by Content-ID to the original's parts and added as related attachments; plain
    /// attachments follow the same rule as in QuoteOriginalText.
    /// </summary>
    private void QuoteOriginalHtml(Mime original, StringBuilder html, string headerClass, string quoteClass, ref List<Mime.AttachmentData> attachments, ref List<HtmlElement_> styles, ref List<HtmlElement_> scripts, bool isForward = false)
    {
      HtmlParser parser = new HtmlParser();
      HtmlNodeCollection nodes;
      if (!string.IsNullOrEmpty(original.BodyHtml))
        nodes = parser.Parse(original.BodyHtml);
      else
        nodes = parser.Parse("<html><body><pre>\r\n" + original.BodyText + "\r\n</pre></body></html>");

      HtmlElement_ body = null;
      styles = new List<HtmlElement_>();
      scripts = new List<HtmlElement_>();
      // Counts the top-level nodes visited before a body was found.
      int scanned = 0;
      foreach (HtmlNode_ node in nodes)
      {
        scanned++;
        if (!(node is HtmlElement_))
          continue;

        HtmlElement_ head = (node as HtmlElement_).SearchElement("head");
        if (head != null)
        {
          head.CollectElements("style", styles);
          head.CollectElements("link", styles);
          head.CollectElements("script", scripts);
        }
        body = (node as HtmlElement_).SearchElement("body");
        if (body != null)
          break;
      }

      // Without a body element, every parsed node is quoted.
      HtmlNodeCollection content = body == null ? nodes : body.Nodes;
      List<string> images = new List<string>();

      html.Append("\r\n<div class=\"" + quoteClass + "\">\r\n <div class=\"" + headerClass + "\">");
      html.Append("\r\n   <p>----------------------- " + Resources.__1244712359 + " -------------------------------</p>");
      // Header values are HTML-encoded; the date is written as is.
      html.Append("\r\n   <p><strong>" + Resources._30733520 + ":</strong> " + HttpUtility.HtmlEncode(original.MainEntity.From.ToAddressListView()) + "</p>");
      html.Append("\r\n   <p><strong>" + Resources._1124294266 + ":</strong> " + HttpUtility.HtmlEncode(original.MainEntity.Subject) + "</p>");
      if (isForward)
      {
        if (original.MainEntity.To != null)
          html.Append("\r\n   <p><strong>" + Resources.__2066771225 + ":</strong> " + HttpUtility.HtmlEncode(original.MainEntity.To.ToAddressListView()) + "</p>");
        if (original.MainEntity.Cc != null)
          html.Append("\r\n   <p><strong>" + Resources._230893150 + ":</strong> " + HttpUtility.HtmlEncode(original.MainEntity.Cc.ToAddressListView()) + "</p>");
      }
      html.Append("\r\n   <p><strong>" + Resources._708670321 + ":</strong> " + original.MainEntity.Date + "</p>");
      html.Append("\r\n </div>\r\n <div style=\"padding-left:3px; margin-top:-0px;\">\r\n");

      if (content.Count > 0)
      {
        foreach (HtmlNode_ node in content)
        {
          html.Append(node.HTML);
          if (node is HtmlElement_)
            (node as HtmlElement_).GetEmbeddedResources("img", "src", images);
        }
      }
      else if (scanned < nodes.Count || !string.IsNullOrEmpty(original.BodyHtml))
        html.Append(original.BodyHtml);

      html.Append("\r\n </div>\r\n</div>");

      foreach (string cid in images)
      {
        // A cid that matches no part is skipped; SingleOrDefault expects at most one part per
        // Content-ID.
        MimeEntity entity = original.IdentifiableEntities.Where(d => d.ContentID == cid).SingleOrDefault();
        if (entity != null)
        {
          if (attachments == null)
            attachments = new List<Mime.AttachmentData>();
          Mime.AttachmentData data = CreateAttachmentData(entity);
          // Parts not marked as attachments are flagged inline. Every matched part is marked
          // related and keeps the cid the HTML refers to.
          if (entity.ContentDisposition != ContentDisposition_enum.Attachment)
            data.IsInline = true;
          data.contentId = cid;
          data.IsRelated = true;
          attachments.Add(data);
        }
      }

      if (isForward || ComposeState.IncludeReplied.Kind == ReplyType.AnythingInOld)
      {
        foreach (MimeEntity entity in original.Attachments.Where(d => IsPlainAttachment(original, d)))
        {
          if (attachments == null)
            attachments = new List<Mime.AttachmentData>();
          attachments.Add(CreateAttachmentData(entity));
        }
      }
    }

    private void ReadCssFile(string path, StringBuilder sb)
    {
      if (!System.IO.File.Exists(path))
        return;

      StreamReader reader = new StreamReader(path, Encoding.UTF8, true);
      string dir = path.Substring(0, path.LastIndexOf('\\') + 1);
      string line = reader.ReadLine();
      while (line != null)
      {
        if (line.TrimStart().StartsWith("@import"))
        {
          string target = line.TrimStart();
          // Takes the text after the first space or tab: '@import url("a/b.css");' becomes
          // 'url("a/b.css");', then 'a/b.css' once 'url(' is removed and quotes, blanks, ')' and
          // ';' are trimmed from both ends.
          target = target.Substring(target.IndexOfAny(" \t".ToCharArray()) + 1);
          if (target.StartsWith("url("))
            target = target.Substring("url(".Length);
          target = target.Trim("\"' \t);".ToCharArray());
          try
          {
            string file;
            if (!target.StartsWith("file:///"))
            {
              sb.Append("/* ----==== Imported from \"" + target + "\" ===----  */\r\n");
              file = Path.Combine(dir, target.Replace('/', '\\'));
            }
            else
            {
              Uri uri = new Uri(target);
              file = uri.LocalPath;
              sb.Append("/* ----==== Imported from \"" + file + "\" ===----  */\r\n");
            }
            ReadCssFile(file, sb);
          }
          catch
          {
          }
        }
        else
          sb.Append("        " + line + "\r\n");
        line = reader.ReadLine();
      }
      reader.Close();
    }

    /// <summary>
    /// Walks an element tree recursively. It rewrites img sources and builds a plain-text rendering
    /// in text, creating the builder and the attachment list on first need. Text nodes outside
    /// style and script are appended. A link adds '[href: ...]' before its content is processed.
    /// </summary>
    private void ProcessHtmlElement(HtmlElement_ element, ref StringBuilder text, ref List<Mime.AttachmentData> attachments)
    {
      switch (element.Name.ToLower())
      {
        case "img":
          foreach (HtmlAttribute_ attr in element.Attributes)
          {
            if (attr.Name.ToLower() == "src")
            {
              // An existing local image becomes a related attachment with a new GUID Content-ID,
              // and its src becomes cid:<guid>. Errors reading it leave the src unchanged.
              if (attr.Value.ToLower().StartsWith("file:///"))
              {
                try
                {
                  Uri uri = new Uri(attr.Value);
                  if (System.IO.File.Exists(uri.LocalPath))
                  {
                    EmailAttachment attachment = EmailAttachment.FromFile(uri.LocalPath);
                    Mime.AttachmentData data = attachment.ToAttachmentData(null);
                    string cid = Guid.NewGuid().ToString();
                    // The Content-ID carries angle brackets, while the src uses the bare GUID.
                    data.contentId = "<" + cid + ">";
                    if (attachments == null)
                      attachments = new List<Mime.AttachmentData>();
                    attachments.Add(data);
                    attr.Value = "cid:" + cid;
                    data.IsRelated = true;
                    // Inline disposition follows the flag loaded from media_inline_disposition
                    // into ComposeState.IsBusy.
                    data.IsInline = ComposeState.IsBusy;
                  }
                }
                catch
                {
                }
              }
              else if (attr.Value.ToLower().StartsWith("tiny_mce/plugins"))
              {
                // Editor plugin images are read from the application's local\html folder and
                // inlined as a base64 data URL.
                string file = MailboxViewModel.ApplicationFolder.TrimEnd('\\') + "\\local\\html\\" + attr.Value.Replace('/', '\\');
                if (System.IO.File.Exists(file))
                {
                  EmailAttachment attachment = EmailAttachment.FromFile(file);
                  attr.Value = "data:" + attachment.ContentType + ";base64," + Convert.ToBase64String(attachment.Data, Base64FormattingOptions.None);
                }
              }
            }
          }
          break;
      }

      foreach (HtmlNode_ node in element.Nodes)
      {
        if (node.IsElement())
        {
          HtmlElement_ child = node as HtmlElement_;
          if (child.Name.ToLower() == "a")
          {
            if (text == null)
              text = new StringBuilder();
            if (child.Attributes["href"] != null)
              text.Append("[href: " + child.Attributes["href"].Value + "]");
          }
          ProcessHtmlElement(child, ref text, ref attachments);
        }
        if (node.IsText() && (node.Parent == null || node.Parent.Name.ToLower() != "style" && node.Parent.Name.ToLower() != "script"))
        {
          if (text == null)
            text = new StringBuilder();
          // Line layout in the text: li text gets a leading tab and a line break, p text gets a
          // line break after it.
          if (element.Name.ToLower() == "li")
            text.Append("\t");
          text.Append((node as HtmlText_).Text);
          if (element.Name.ToLower() == "p")
            text.Append("\r\n");
          else if (element.Name.ToLower() == "li")
            text.Append("\r\n");
          else if (element.Name.ToLower() == "td")
          {
            // Table cell text ends with a tab when element.Next is not null, otherwise with a line
            // break.
            if (element.Next != null)
              text.Append("\t");
            else
              text.Append("\r\n");
          }
        }
      }
    }

    #endregion Create messages


    #region New Create Message
    /// <summary>
    /// Empties every recipient group and resets the composer; ImportMessageData calls it first.
    /// </summary>
    public void ClearAddresses()
    {
      FromRecipients.Contacts.Clear();
      ToRecipients.Contacts.Clear();
      CcRecipients.Contacts.Clear();
      BccRecipients.Contacts.Clear();
      ReplyRecipients.Contacts.Clear();
      ComposeState.Reset(false);
    }

    public bool HasAddresses
    {
      get
      {
        // Content in the composer alone also makes this true.
        return (
            FromRecipients.Contacts.Count > 0
            || ToRecipients.Contacts.Count > 0
            || CcRecipients.Contacts.Count > 0
            || BccRecipients.Contacts.Count > 0
            || ReplyRecipients.Contacts.Count > 0
            )
            || ComposeState.HasContent;
      }
    }


    /// <summary>
    /// Snapshots the compose session into a MessageItem: an addresses element with one child per
    /// group, followed by what ComposeState.SaveTo writes. A current message with a loaded MIME
    /// body is recorded by id and inbox path, so ImportMessageData can find it again. The result is
    /// marked ForceSave.
    /// </summary>
    public MessageItem ExportMessageData(XmlDocument doc)
    {
      MessageItem item = new MessageItem();
      item.Name = Galrilix.Network.Emails.Properties.Resources._426427639;
      item.Created = DateTime.Now;
      item.LastModified = item.Created;

      item.EditMode = ComposeState.Mode;
      if (CurrentMessage != null && CurrentMessage.MimeMessage != null)
      {
        item.RefId = CurrentMessage.MessageId;
        item.RefPath = InboxFolder.FullPath;
      }

      item.MessageNode = doc.CreateElement("message");

      XmlNode addresses = doc.CreateElement("addresses");
      item.MessageNode.AppendChild(addresses);

      XmlNode fromNode = doc.CreateElement("from");
      FromRecipients.WriteTo(fromNode);
      addresses.AppendChild(fromNode);

      XmlNode toNode = doc.CreateElement("to");
      ToRecipients.WriteTo(toNode);
      addresses.AppendChild(toNode);

      XmlNode ccNode = doc.CreateElement("cc");
      CcRecipients.WriteTo(ccNode);
      addresses.AppendChild(ccNode);

      XmlNode bccNode = doc.CreateElement("bcc");
      BccRecipients.WriteTo(bccNode);
      addresses.AppendChild(bccNode);

      XmlNode replyNode = doc.CreateElement("reply");
      ReplyRecipients.WriteTo(replyNode);
      addresses.AppendChild(replyNode);

      ComposeState.SaveTo(item.MessageNode);

      item.ForceSave = true;
      return item;
    }

    /// <summary>
    /// Reverses ExportMessageData. When a reference id exists, the edit mode is restored and the
    /// referenced message is looked up in the folder's SecondaryMessages. If it is not there, its
    /// .eml file is read: the header block is parsed into a message, and the whole file is parsed
    /// as MIME. Without a reference, the composer switches to a new message.
    /// </summary>
    public void ImportMessageData(MessageItem data)
    {
      ClearAddresses();

      XmlNode node = data.MessageNode.SelectSingleNode("addresses/from");
      FromRecipients.ReadFrom(node);

      node = data.MessageNode.SelectSingleNode("addresses/to");
      ToRecipients.ReadFrom(node);

      node = data.MessageNode.SelectSingleNode("addresses/cc");
      CcRecipients.ReadFrom(node);

      node = data.MessageNode.SelectSingleNode("addresses/bcc");
      BccRecipients.ReadFrom(node);

      node = data.MessageNode.SelectSingleNode("addresses/reply");
      ReplyRecipients.ReadFrom(node);

      ComposeState.Load(data.MessageNode);

      if (!string.IsNullOrEmpty(data.RefId))
      {
        ComposeState.Mode = data.EditMode;
        var msgid = data.RefId;

        PopMessage msg = null;
        // A RefPath like '\Inbox\Sub' becomes ['Inbox', 'Sub']; empty segments are dropped.
        var fldr = FindFolder(data.RefPath.Trim('\\').Split('\\').Where(d => !string.IsNullOrEmpty(d)).ToList());

        if (fldr != null)
        {
          msg = fldr.SecondaryMessages.Where(msg1 => msg1.MessageId == msgid).SingleOrDefault();

          if (msg == null)
          {
            var filename = Mailbox.RootStorePath.TrimEnd('\\') + "\\" + this.MailboxDir.Trim('\\') + "\\" + fldr.FullPath + "\\" + msgid + ".eml";

            if (System.IO.File.Exists(filename))
            {
              StreamReader reader = new StreamReader(filename);
              string header = "";
              var line = reader.ReadLine();

              if (line != null)
              {
                // Skips leading blank lines, then collects header lines up to the next blank line.
                while (line.Trim() == "")
                  line = reader.ReadLine();

                while (line != null && line.Trim() != "")
                {
                  header += line + "\r\n";
                  line = reader.ReadLine();
                }
              }

              reader.Close();

              // The header block is closed with a blank line and a line holding a single dot
              // before parsing.
              header += "\r\n" +
                        ".\r\n";

              msg = MailClient.ParseMessage(header);

              msg.IsPartial = false;
              msg.MessageId = msgid;
              msg.MimeMessage = LumiSoft.Net.Mime.Mime.Parse(filename);
            }
          }

          // When the folder exists, CurrentMessage is set even when nothing was found, clearing
          // any previous message.
          CurrentMessage = msg;
        }
      }
      else
      {
        ComposeState.Mode = MessageEditMode.NewMessage;
      }
    }
    #endregion New Create Message


    #region Event Handlers

    /// <summary>
    /// On connect: stamps activity, starts the mailbox monitor for this account and marks the
    /// session active.
    /// </summary>
    void OnStarted(object sender, EventArgs e)
    {
      LastActivity = DateTime.Now;
      Mailbox.StartMonitor(this);
      IsSessionActive = true;
    }

    // Set by ForceSyncCommand, cleared when a receive starts; OnFinished reports it.
    bool IsCancelled;

    /// <summary>
    /// On disconnect: clears the busy and session flags and stops the monitor. Then, on the UI
    /// thread, it shows a cancelled or finished status and returns to view 0, unless a view switch
    /// is pending, in which case it moves to view 1 once.
    /// </summary>
    void OnFinished(object sender, EventArgs e)
    {
      IsBusy = false;
      IsSessionActive = false;

      Mailbox.StopMonitor();

      UiDispatcher.Invoke((Action)(
        delegate
        {
          if (IsCancelled)
            StatusText = Resources._60312438;
          else
            StatusText = Resources._679934426;

          if (!PendingViewSwitch)
            ViewMode = 0;
          else
          {
            PendingViewSwitch = false;

            if (ViewMode != 1)
              ViewMode = 1;
          }
        }), null);
    }

    void OnProgress(object sender, EventArgs e)
    {
      LastActivity = DateTime.Now;
    }

    void OnApplicationExit(object sender, ExitEventArgs e)
    {
      client.Dispose();
    }

    /// <summary>
    /// Attached to the client's Trace event: adds the text as an error entry on the UI dispatcher.
    /// </summary>
    void OnFolderAdded(object sender, StatusEventArgs e)
    {
      UiDispatcher.Invoke((Action)(
        () =>
        {
          LogEntries.Add(new LogEntry() { Text = e.Text, IsError = true });
        }
      ), null);
    }

    /// <summary>
    /// Attached to the client's Log event: adds the text as a normal entry on the UI dispatcher.
    /// </summary>
    void OnFolderRemoved(object sender, StatusEventArgs e)
    {
      UiDispatcher.Invoke((Action)(
        () =>
        {
          LogEntries.Add(new LogEntry() { Text = e.Text });
        }
      ), null);
    }

    /// <summary>
    /// Attached to the client's Error event, which can also arrive without an exception; the status
    /// text shows which case occurred. The handler then clears IsBusy, refreshes command states,
    /// adjusts the view and pages, stamps activity and tells the mailbox that the check finished.
    /// </summary>
    void OnSendCompleted(object sender, FailureEventArgs e)
    {
      UiDispatcher.Invoke((Action)(
          () =>
          {
            if (e.HasException)
            {
              if (e.Exception is MailOperationException)
              {
                var clientError = e.Exception as MailOperationException;

                // A client error while disconnected shows a connection message; while connected,
                // the error text is formatted into the status.
                StatusText = !client.IsConnected ? Resources.__1347756587 : string.Format(Resources._1657914149, clientError.Message);
              }
              else if (e.Exception is System.Net.Sockets.SocketException)
              {
                StatusText = e.Exception.Message;
              }
              else
              {
                StatusText = Resources._395060374;
              }
            }
            else
            {
              StatusText = Resources._393596947;
            }

            IsBusy = false;
            CommandManager.InvalidateRequerySuggested();

            // An empty inbox in view 0 switches to view 1, whose setter starts loading.
            if (ViewMode == 0 && InboxFolder.Messages.Count == 0)
            {
              ViewMode = 1;
            }
            else if (ViewMode == 1)
            {
              // After SendOutbox, the pages are rebuilt from SecondaryMessages, the selection
              // count is reset and the primary pages are dropped.
              if (refreshPending)
              {
                InboxFolder.SecondaryPages.LoadMessages(InboxFolder.SecondaryMessages);
                refreshPending = false;
                InboxFolder.SecondaryPages.SelectedCount = 0;
                InboxFolder.PrimaryPages = null;
                if (AutoDownloadMode == 1)
                  InboxFolder.LoadMessagesAsync();
              }
              else if (InboxFolder.SecondaryPages == null)
              {
                InboxFolder.SecondaryPages = new PagedViewModel();
                InboxFolder.SecondaryPages.LoadMessages(InboxFolder.SecondaryMessages);
                InboxFolder.PrimaryPages = null;
                if (AutoDownloadMode == 1)
                  InboxFolder.LoadMessagesAsync();
              }
            }

            LastActivity = DateTime.Now;

            Mailbox.WaitCursor = Cursors.Arrow;
            Mailbox.OnMailboxChecked();
            Mailbox.MergeAddresses();
          }), null);
    }

    /// <summary>
    /// Formats the message count and total size of the list result into MailboxStatus.
    /// </summary>
    void OnMailboxStatus(object sender, ListEventArgs e)
    {
      MailboxStatus = String.Format(Resources.__639023607, e.Count, e.Size);
    }


    /// <summary>
    /// Adds the message's addresses to Contacts, matched by lower-cased address. Known entries get
    /// RefCount incremented and any new display name as an alias. A sole To recipient is marked
    /// IncomingAddress and several are AssociatedAddress, as are Cc and Bcc. The sender becomes
    /// OutgoingAddress unless it is already known as incoming. It also resets the mailbox's
    /// address-book flag and the cached ContactNames.
    /// </summary>
    public void IndexRecipients(PopMessage message)
    {
      if (Mailbox.addressBookLoaded)
        Mailbox.addressBookLoaded = false;

      ContactNames = null;

      AddressViewModel contact;

      if (message.To != null)
      {
        int nCount = message.To.Count;

        for (int i = 0; i < message.To.Count; i++)
        {
          contact = null;

          if (message.From != null)
          {
            // With a single To recipient and a sender already known as incoming, the recipient is
            // skipped entirely.
            if (nCount == 1)
            {
              contact =
                Contacts
                  .Where(d => d.AddressValue == message.From.Address.ToLower() && d.Kind == AddressKind.IncomingAddress)
                  .SingleOrDefault();
            }
          }

          if (contact != null)
            continue;

          contact =
              Contacts
                .Where(d => d.AddressValue == message.To[i].Address.ToLower())
                .SingleOrDefault();

          if (contact == null)
          {
            contact = new AddressViewModel();
            contact.IsNew = false;
            contact.Kind = nCount == 1 ?
              AddressKind.IncomingAddress : AddressKind.AssociatedAddress;
            contact.AddressValue = message.To[i].Address.ToLower();
            if (!string.IsNullOrEmpty(message.To[i].DisplayName))
              contact.Aliases.Add(message.To[i].DisplayName);
            contact.RefCount = 1;

            Contacts.Add(contact);
          }
          else
          {
            contact.RefCount++;
            // A known address seen as the only To recipient is promoted to IncomingAddress.
            if (contact.Kind != AddressKind.IncomingAddress && nCount == 1)
              contact.Kind = AddressKind.IncomingAddress;
            if (!string.IsNullOrEmpty(message.To[i].DisplayName) && !contact.Aliases.Contains(message.To[i].DisplayName))
              contact.Aliases.Add(message.To[i].DisplayName);
          }
        }
      }

      if (message.CC != null)
      {
        for (int i = 0; i < message.CC.Count; i++)
        {
          contact =
              Contacts
                .Where(d => d.AddressValue == message.CC[i].Address.ToLower())
                .SingleOrDefault();

          if (contact == null)
          {
            contact = new AddressViewModel();
            contact.IsNew = false;
            contact.Kind = AddressKind.AssociatedAddress;
            contact.AddressValue = message.CC[i].Address.ToLower();
            if (!string.IsNullOrEmpty(message.CC[i].DisplayName))
              contact.Aliases.Add(message.CC[i].DisplayName);
            contact.RefCount = 1;

            Contacts.Add(contact);
          }
          else
          {
            contact.RefCount++;
            if (!string.IsNullOrEmpty(message.CC[i].DisplayName) && !contact.Aliases.Contains(message.CC[i].DisplayName))
              contact.Aliases.Add(message.CC[i].DisplayName);
          }
        }
      }

      if (message.Bcc != null)
      {
        for (int i = 0; i < message.Bcc.Count; i++)
        {
          contact =
              Contacts
                .Where(d => d.AddressValue == message.Bcc[i].Address.ToLower())
                .SingleOrDefault();

          if (contact == null)
          {
            contact = new AddressViewModel();
            contact.IsNew = false;
            contact.Kind = AddressKind.AssociatedAddress;
            contact.AddressValue = message.Bcc[i].Address.ToLower();
            if (!string.IsNullOrEmpty(message.Bcc[i].DisplayName))
              contact.Aliases.Add(message.Bcc[i].DisplayName);
            contact.RefCount = 1;

            Contacts.Add(contact);
          }
          else
          {
            contact.RefCount++;
            if (!string.IsNullOrEmpty(message.Bcc[i].DisplayName) && !contact.Aliases.Contains(message.Bcc[i].DisplayName))
              contact.Aliases.Add(message.Bcc[i].DisplayName);
          }
        }
      }

      if (message.From != null)
      {
        // A sender already known as incoming is left untouched, RefCount included. Otherwise it is
        // counted, and an associated address is promoted to outgoing.
        contact =
          Contacts
            .Where(d => d.AddressValue == message.From.Address.ToLower() && d.Kind == AddressKind.IncomingAddress)
            .SingleOrDefault();

        if (contact == null)
        {
          contact =
              Contacts
                .Where(d => d.AddressValue == message.From.Address.ToLower())
                .SingleOrDefault();

          if (contact == null)
          {
            contact = new AddressViewModel();
            contact.IsNew = false;
            contact.Kind = AddressKind.OutgoingAddress;
            contact.AddressValue = message.From.Address.ToLower();
            if (!string.IsNullOrEmpty(message.From.DisplayName))
              contact.Aliases.Add(message.From.DisplayName);
            contact.RefCount = 1;

            Contacts.Add(contact);
          }
          else
          {
            contact.RefCount++;

            if (contact.Kind == AddressKind.AssociatedAddress)
              contact.Kind = AddressKind.OutgoingAddress;
            if (!string.IsNullOrEmpty(message.From.DisplayName) && !contact.Aliases.Contains(message.From.DisplayName))
              contact.Aliases.Add(message.From.DisplayName);
          }
        }
      }
    }


    /// <summary>
    /// Records the message under its Index, then on the UI thread marks it busy, attaches the open,
    /// reply and forward actions, inserts it at the top of the inbox and indexes its addresses.
    /// </summary>
    private void OnMessageReceived(object sender, NewMessageEventArgs e)
    {
      PopMessage message = e.Message;

      lock (SyncRoot)
      {
        this.receivedMessages[message.Index] = message;
      }

      UiDispatcher.Invoke(
        (Action)(
        () =>
        {
          message.IsBusy = true;
          message.OpenAction = OpenMessage;

          if (OutgoingSettings != null)
          {
            message.ReplyAction = OutgoingSettings.ExecuteReply;
            message.ForwardAction = OutgoingSettings.ExecuteForward;
            message.CanReply = OutgoingSettings.CanReply;
            message.CanForward = OutgoingSettings.CanForward;
          }

          this.InboxFolder.Messages.Insert(0, message);

          this.IndexRecipients(message);
        }
        ), null);
    }

    /// <summary>
    /// The reader window is stored on the mailbox, so every account shares one.
    /// </summary>
    MailReaderWindow ReaderWindow
    {
      get { return Mailbox.PanelState; }
      set { Mailbox.PanelState = value; }
    }

    /// <summary>
    /// Shows the message in the shared reader window, creating it with the mailbox's window as
    /// owner if needed. Body is the path &lt;root&gt;\&lt;MailboxDir&gt;\&lt;inbox
    /// path&gt;\&lt;MessageId&gt;.eml. The message becomes current here and on the outgoing
    /// settings, so reply and forward act on it.
    /// </summary>
    public void OpenMessage(PopMessage message)
    {
      if (message == null) return;

      if (ReaderWindow == null)
      {
        ReaderWindow = new MailReaderWindow();
        ReaderWindow.Owner = Mailbox.OwnerWindow;
      }

      ReaderWindow.Title = string.Format(Resources.__256974543, Title);
      ReaderWindow.DataContext = this;
      ReaderWindow.Body = Mailbox.RootStorePath.TrimEnd('\\') + "\\" + this.MailboxDir.Trim('\\') + "\\" + this.InboxFolder.FullPath + "\\" + message.MessageId + ".eml";
      ReaderWindow.Message = message;

      if (OutgoingSettings != null)
        OutgoingSettings.CurrentMessage = message;
      CurrentMessage = message;

      ReaderWindow.Show();
    }


    /// <summary>
    /// The second Progress subscriber. e.Total is used as the Index key, and unknown indexes are
    /// ignored. The fraction is written on the UI thread.
    /// </summary>
    private void OnMessageStatusChanged(object sender, ProgressEventArgs e)
    {
      PopMessage message;

      lock (SyncRoot)
      {
        if (!this.receivedMessages.TryGetValue(e.Total, out message))
          return;
      }

      UiDispatcher.Invoke(
        (Action<PopMessage, ProgressEventArgs>)
        delegate(PopMessage msg, ProgressEventArgs args)
        {
          msg.Progress = args.Fraction;
        }, message, e);
    }


    /// <summary>
    /// Records the message by Index, then inserts it at the top of SecondaryMessages in the folder
    /// named by e.Folder.
    /// </summary>
    void OnMessageImported(object sender, NewMessageEventArgs e)
    {
      PopMessage message = e.Message;

      lock (SyncRoot)
      {
        this.receivedMessages[message.Index] = message;
      }

      if (message == null)
        return;

      UiDispatcher.Invoke(
        (Action)(
          () =>
          {
            message.IsBusy = true;
            // The folder path is split on either slash: 'Inbox/Sub' and 'Inbox\Sub' both give
            // ['Inbox', 'Sub'].
            MailboxFolder folder = FindFolder(e.Folder.Split("\\/".ToCharArray()).ToList());
            folder.SecondaryMessages.Insert(0, message);
          }), null);
    }


    /// <summary>
    /// Handles a cached message file. It reads the header block from the file at e.Subject and
    /// finds the folder named by e.Folder. It reuses a matching entry from PrimaryMessages,
    /// removing it there, or parses a new message from the header. The message then gets its
    /// actions and is added to SecondaryMessages unless one with the same id is already listed;
    /// only newly added entries are indexed.
    /// </summary>
    void OnMessageDataReceived(object sender, MessageInfoEventArgs e)
    {
      StreamReader streamReader = new StreamReader(e.Subject);

      string str = "";
      string line = streamReader.ReadLine();

      // An empty file is ignored.
      if (line == null)
        return;

      while (line.Trim() == "")
        line = streamReader.ReadLine();

      while (line != null && line.Trim() != "")
      {
        str += line + "\r\n";
        line = streamReader.ReadLine();
      }

      streamReader.Close();

      var root = this.FindFolder(e.Folder.Split("\\/".ToCharArray()).ToList());

      // As in ImportMessageData, the header block is closed with a blank line and a single dot
      // before parsing.
      str += "\r\n" +
             ".\r\n";

      // PrimaryMessages is bound to the UI, so it is searched and changed on the UI thread.
      PopMessage message = UiDispatcher.Invoke((Func<PopMessage>)(() => root.PrimaryMessages.Where(m => m.MessageId == e.Uid).SingleOrDefault()));

      if (message == null)
      {
        message = MailClient.ParseMessage(str);
        message.IsPartial = false;
        message.Index = e.Index;
        message.MessageId = e.Uid;
      }
      else
        UiDispatcher.Invoke((Action)(() => root.PrimaryMessages.Remove(message)), null);

      UiDispatcher.Invoke(
        (Action)(
          () =>
          {
            message.IsBusy = true;

            message.OpenAction = OpenMessage;

            if (OutgoingSettings != null)
            {
              message.ReplyAction = OutgoingSettings.ExecuteReply;
              message.ForwardAction = OutgoingSettings.ExecuteForward;
              message.CanReply = OutgoingSettings.CanReply;
              message.CanForward = OutgoingSettings.CanForward;
            }

            var existing = root.SecondaryMessages.Where(d => d.MessageId == message.MessageId).SingleOrDefault();
            if (existing == null)
            {
              root.SecondaryMessages.Add(message);
              this.IndexRecipients(message);
            }
          }), null);
    }

    /// <summary>
    /// Only completed deletes change the lists. In the global scope, the message is removed from
    /// every inbox list, which requires SecondaryPages to be set. In the only-me scope, the message
    /// is just marked inactive.
    /// </summary>
    private void OnMessageProcessed(object sender, AccountMessageEventArgs e)
    {
      UiDispatcher.Invoke((Action<AccountMessageEventArgs>)(
        (args) =>
        {
          PopMessage message = args.Message;
          // For this event, args.Account carries the operation that completed.
          MailOperation result = args.Account;

          if (result != MailOperation.Delete)
            return;

          if (CurrentContext.Scope == FolderScope.All ||
            (args.Message.Folder != null && args.Message.Folder.Scope == FolderScope.All))
          {
            InboxFolder.SecondaryMessages.Remove(message);
            if (InboxFolder.SecondaryPages.SelectedPage.Messages.Contains(message))
              InboxFolder.SecondaryPages.SelectedPage.Messages.Remove(message);

            if (InboxFolder.Messages.Contains(message))
              InboxFolder.Messages.Remove(message);
            if (InboxFolder.PrimaryMessages.Contains(message))
              InboxFolder.PrimaryMessages.Remove(message);

            if (InboxFolder.PrimaryPages != null && InboxFolder.PrimaryPages.SelectedPage.Messages.Contains(message))
              InboxFolder.PrimaryPages.SelectedPage.Messages.Remove(message);
          }
          else
          {
            if (CurrentContext.Scope == FolderScope.Local ||
              (args.Message.Folder != null && args.Message.Folder.Scope == FolderScope.Local))
              message.IsBusy = false;
          }
        }), e);
    }

    #endregion Event Handlers



    #region Controls Source

    /// <summary>
    /// Created on first read; EnsureFolders clears and refills it.
    /// </summary>
    ObservableCollection<MailboxFolder> folders = null;
    public ObservableCollection<MailboxFolder> Folders
    {
      get
      {
        return folders ?? (folders = new ObservableCollection<MailboxFolder>());
      }
    }

    MailboxFolder inboxFolder = null;
    public MailboxFolder InboxFolder
    {
      get { return inboxFolder; }
      set
      {
        if (inboxFolder != value)
        {
          inboxFolder = value;
          RaisePropertyChanged("InboxFolder");
        }
      }
    }

    /// <summary>One of SpecialFolderNames: what the folders' TransferCommand does with the selected messages.</summary>
    public string TransferAction { get; set; }

    /// <summary>
    /// Returns a new array of three resource strings on each read.
    /// </summary>
    public string[] SpecialFolderNames
    {
      get
      {
        string[] SpecialStorages = new string[]{
                            Galrilix.Network.Emails.Properties.Resources.__1304056769,
                            Galrilix.Network.Emails.Properties.Resources.__233050902,
                            Galrilix.Network.Emails.Properties.Resources.__508842377};
        return SpecialStorages;
      }
    }

    string searchText = "";
    public string SearchText
    {
      get { return searchText; }
      set
      {
        if (searchText != value)
        {
          searchText = value;
          RaisePropertyChanged("SearchText");
        }
      }
    }

    /// <summary>
    /// The first read loads the default folder items and selects the first one as CurrentContext.
    /// Its Scope decides how completed deletes are handled and which messages SendOutbox picks.
    /// </summary>
    List<FolderItem> contexts = null;
    public List<FolderItem> Contexts
    {
      get
      {
        if (contexts == null)
        {
          contexts = PopMessage.DefaultFolders();
          CurrentContext = contexts[0];
        }
        return contexts;
      }
    }

    public FolderItem CurrentContext { get; set; }


    ObservableCollection<CultureInfo> cultures = null;
    /// <summary>
    /// Built once from every named culture that has a matching subfolder under the application
    /// folder. The entry matching MarkupCulture, or the UI culture when none is set, is looked for;
    /// if it is absent, the UI culture is appended and becomes MarkupCulture.
    /// </summary>
    public ObservableCollection<CultureInfo> Cultures
    {
      get
      {
        if (cultures == null)
        {
          cultures = new ObservableCollection<CultureInfo>();
          CultureInfo[] allCultures = CultureInfo.GetCultures(CultureTypes.AllCultures);
          CultureInfo cultureSel = null;

          foreach (CultureInfo culture in allCultures)
          {
            if (!string.IsNullOrEmpty(culture.Name) && System.IO.Directory.Exists(MailboxViewModel.ApplicationFolder.TrimEnd('\\') + "\\" + culture.Name))
            {
              if (MarkupCulture == null)
              {
                if (culture.Name == System.Threading.Thread.CurrentThread.CurrentUICulture.Name)
                  cultureSel = System.Threading.Thread.CurrentThread.CurrentUICulture;
              }
              else
              {
                if (MarkupCulture.Name == culture.Name)
                  cultureSel = culture;
              }

              cultures.Add(culture);
            }
          }

          if (cultureSel == null)
          {
            cultures.Add(System.Threading.Thread.CurrentThread.CurrentUICulture);
            MarkupCulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
          }
        }
        return cultures;
      }
    }

    ObservableCollection<string> contactNames = null;
    /// <summary>
    /// Caches the aliases from the address book whose address matches SenderName, or UserName when
    /// SenderName is empty, case-insensitively and without duplicates. IndexRecipients sets it to
    /// null so the next read rebuilds it.
    /// </summary>
    public ObservableCollection<string> ContactNames
    {
      get
      {
        if (contactNames == null)
        {
          contactNames = new ObservableCollection<string>();
          var emailAddress = string.IsNullOrEmpty(SenderName) ? UserName : SenderName;

          foreach (var addr in this.Mailbox.AddressBook.Where(d => d.AddressValue.ToLower() == emailAddress.ToLower()))
          {
            foreach (var fname in addr.Aliases)
            {
              if (!contactNames.Contains(fname))
                contactNames.Add(fname);
            }
          }
        }
        return contactNames;
      }
      set { contactNames = value; }
    }

    ObservableCollection<AddressViewModel> contacts = null;
    public ObservableCollection<AddressViewModel> Contacts
    {
      get
      {
        if (contacts == null)
          contacts = new ObservableCollection<AddressViewModel>();

        return contacts;
      }
    }

    #endregion Controls Source



    #region Controls Command
    public ICommand ToggleConnectCommand
    {
      get
      {
        // While NeedsConfiguration is set, toggling is allowed unless the account is both online
        // and a well-known site.
        return toggleConnectCommand ?? new RelayCommand(
          ToggleConnected,
          () => { if (NeedsConfiguration) return !IsOnline || !IsWellKnownSite; else return true; });
      }
    }
    ICommand toggleConnectCommand = null;

    public void ToggleConnected()
    {
      IsOnline = !IsOnline;
    }

    public ICommand EditSettingsCommand
    {
      get
      {
        return editSettingsCommand ?? new RelayCommand(EditSiteSettings);
      }
    }
    ICommand editSettingsCommand = null;

    /// <summary>
    /// Opens MailboxDialog on this account, unlocking the mailbox first when a remembered password
    /// needs it. An unconfigured account gets every site setting known to the mailbox to choose
    /// from. On OK the account is marked dirty, folders are rebuilt, and a configured settings
    /// object is registered in the mailbox's SMTP list.
    /// </summary>
    public void EditSiteSettings()
    {
      if (RememberPassword && Mailbox.HasPassphrase && !Mailbox.IsUnlocked)
      {
        Mailbox.EditPassphrase();
        if (!Mailbox.IsUnlocked)
          return;
      }

      bool wasUnconfigured = !IncomingSettings.IsConfigured;

      MailboxDialog dlg = new MailboxDialog();
      dlg.DataContext = this;
      if (NeedsConfiguration)
      {
        if (Mailbox.Sites != null)
          dlg.AllSiteSettings = Mailbox.Sites.SelectMany(x => x.SiteSettings, (x, d) => d).ToList();
        else
          dlg.AllSiteSettings = new List<AppDataModel.ServiceSiteSettings>();
      }

      // The unlock time is refreshed before the dialog so the session does not lapse while it is
      // open.
      Mailbox.unlockedAt = DateTime.Now;
      if (dlg.ShowDialog() == true)
      {
        IsDirty = true;

        EnsureFolders();

        if (IncomingSettings.IsConfigured)
        {
          int idx = -1;

          for (int i = 0; i < Mailbox.SmtpSettings.Count; i++)
          {
            // An entry without its own user name is matched by its parent account's user name.
            // Host and user compare case-insensitively; a match is replaced, otherwise the
            // settings are added.
            var existingUser = (string.IsNullOrEmpty(Mailbox.SmtpSettings[i].UserName) ? Mailbox.SmtpSettings[i].ParentViewModel.UserName : Mailbox.SmtpSettings[i].UserName);
            var currentUser = (string.IsNullOrEmpty(IncomingSettings.UserName) ? IncomingSettings.ParentViewModel.UserName : IncomingSettings.UserName);

            if (Mailbox.SmtpSettings[i].Host.ToLower() == IncomingSettings.Host.ToLower()
              && existingUser.ToLower() == currentUser.ToLower())
            {
              idx = i;
              break;
            }
          }

          if (idx != -1)
            Mailbox.SmtpSettings[idx] = IncomingSettings;
          else
            Mailbox.SmtpSettings.Add(IncomingSettings);

          // A receivable account adopts the settings as outgoing if it had none or they were
          // unconfigured before the dialog.
          if (IsReceivable)
          {
            if (OutgoingSettings == null || wasUnconfigured)
              OutgoingSettings = IncomingSettings;
          }
        }
      }
    }

    public ICommand DeleteCommand
    {
      get
      {
        return deleteCommand ?? new RelayCommand(DeleteAccount);
      }
    }
    ICommand deleteCommand = null;

    /// <summary>
    /// Well-known sites are removed without asking; others only after the user answers Yes.
    /// </summary>
    public void DeleteAccount()
    {
      if (IsWellKnownSite || MessageBox.Show(Resources.__1865563051, Resources._646948982, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
        Mailbox.Items.Remove(this);
    }


    public ICommand NextViewCommand
    {
      get
      {
        // Cycles between views 0 and 1.
        return nextViewCommand ?? new RelayCommand(
          () =>
          {
            if (ViewMode < 1)
              ViewMode += 1;
            else
              ViewMode = 0;
          },
          () => { return true; });
      }
    }
    ICommand nextViewCommand = null;


    public ICommand PreviousViewCommand
    {
      get
      {
        // Cycles the other way; with only two views the result matches NextViewCommand.
        return previousViewCommand ?? new RelayCommand(
          () =>
          {
            if (ViewMode > 0)
              ViewMode -= 1;
            else
              ViewMode = 1;
          },
          () =>
          {
            return true;
          });
      }
    }
    ICommand previousViewCommand = null;


    public ICommand SyncCommand
    {
      get
      {
        return syncCommand ?? (syncCommand = new RelayCommand(SyncNow, CanSync));
      }
    }
    ICommand syncCommand = null;

    /// <summary>
    /// The application's dispatcher; the handlers route collection and status changes through it.
    /// </summary>
    public Dispatcher UiDispatcher
    {
      get
      {
        return Application.Current.Dispatcher;
      }
    }

    public void SyncNow()
    {
      SyncMailbox();
    }


    public ICommand SendOutboxCommand
    {
      // Enabled only for a receivable account whose connected, idle client has a loaded inbox.
      get { return sendOutboxCommand ?? new RelayCommand(SendOutbox, () => IsReceivable && client.IsConnected && !client.IsBusy && InboxFolder != null && InboxFolder.IsInbox && !InboxFolder.IsLoading); }
    }
    ICommand sendOutboxCommand = null;

    public ICommand CancelCommand
    {
      get
      {
        return cancelCommand ?? new RelayCommand(
          () =>
          {
            if (client.IsCommandBusy())
              client.CancelCommand();
          },
          () => IsReceivable && client.IsCommandBusy());
      }
    }
    ICommand cancelCommand = null;

    public ICommand StopCommand
    {
      get
      {
        return stopCommand ?? (stopCommand = new RelayCommand(Cancel, CanCancel));
      }
    }
    ICommand stopCommand = null;

    /// <summary>
    /// True only while a list fetch runs; CancelCommand covers running commands.
    /// </summary>
    public bool CanCancel()
    {
      return IsReceivable && client.IsListBusy();
    }

    public void Cancel()
    {
      if (client.IsListBusy())
        client.Cancel();
    }

    public ICommand ConnectionCheckCommand
    {
      get
      {
        return connectionCheckCommand ?? (connectionCheckCommand = new RelayCommand(SyncMailbox, CanSync));
      }
    }
    ICommand connectionCheckCommand = null;

    /// <summary>
    /// Needs a receivable account, an internet connection as reported by InternetGetConnectedState,
    /// no list fetch in progress, IsBusy false, and at least one enabled inbox folder that is not
    /// loading.
    /// </summary>
    public bool CanSync()
    {
      if (!IsReceivable)
        return false;

      int flags;
      if (!MailboxViewModel.InternetGetConnectedState(out flags, 0) || client.IsListBusy() || IsBusy)
        return false;

      foreach (MailboxFolder folder in Folders)
      {
        if (folder.IsInbox && !folder.IsLoading && folder.IsEnabled)
          return true;
      }
      return false;
    }

    /// <summary>
    /// Starts a mailbox check. It sets up the mailbox's check counters if needed, gets a password
    /// by unlocking the mailbox or asking the user, resets contacts and inbox lists, and copies
    /// settings and callbacks into the client. It then makes sure the storage directory exists and
    /// starts an asynchronous list fetch. Errors thrown while starting are shown in StatusText.
    /// </summary>
    public void SyncMailbox()
    {
      if (client.IsListBusy())
        return;

      if (Mailbox.pendingCheckCount == -1)
      {
        Mailbox.pendingCheckCount = 1;
        Mailbox.checkedCount = 0;
      }

      // A remembered password behind a locked passphrase is unlocked. Otherwise a null password is
      // asked for, with the user name shown. Cancelling either prompt aborts the sync; an empty
      // password does not prompt.
      if (Mailbox.HasPassphrase && RememberPassword && !Mailbox.IsUnlocked)
      {
        Mailbox.EditPassphrase();
        if (!Mailbox.IsUnlocked)
          return;
      }
      else if (Password == null)
      {
        PasswordDialog dlg = new PasswordDialog();
        dlg.Message = UserName;
        if (dlg.ShowDialog() != true)
          return;
        Password = dlg.Password;
      }

      IsBusy = true;
      Contacts.Clear();
      TotalCount = 0;
      // Dropping the secondary pages makes the view-1 setter or OnSendCompleted rebuild them from
      // fresh data.
      if (InboxFolder != null)
        InboxFolder.SecondaryPages = null;

      client.Host = Host;
      client.Port = Port;
      client.UserName = UserName;
      client.Password = Password;
      client.UseSecure = UseSsl;
      client.SimulateDelay = SimulateUser;
      // Counter callbacks; SendOutbox replaces them with page-count callbacks, and this method
      // sets them back.
      client.ProgressCallback = (count) => { DownloadedCount = count; };
      client.TotalCallback = (count) => { TotalCount = count; };
      client.BusyCallback = (authenticating) => { IsAuthenticating = authenticating; };

      // The storage directory falls back to Title when MailboxDir is empty. Missing segments are
      // created one by one, so 'a\b' creates <root>\a, then <root>\a\b. If creation fails,
      // StoragePath keeps its previous value.
      string dir = !string.IsNullOrEmpty(MailboxDir) ? MailboxDir : Title;
      string path = Mailbox.RootStorePath.TrimEnd('\\') + "\\" + dir.TrimStart('\\');
      if (System.IO.Directory.Exists(path))
        client.StoragePath = path;
      else
      {
        string[] parts = dir.Split('\\');
        path = Mailbox.RootStorePath.TrimEnd('\\');
        try
        {
          foreach (string part in parts)
          {
            if (part.Trim() == "")
              continue;
            path = path + "\\" + part;
            if (!System.IO.Directory.Exists(path))
              System.IO.Directory.CreateDirectory(path);
          }
          client.StoragePath = path;
        }
        catch
        {
        }
      }

      try
      {
        StatusText = Resources._770705639;
        if (InboxFolder != null)
        {
          InboxFolder.Messages.Clear();
          InboxFolder.SecondaryMessages.Clear();
        }
        LogEntries.Clear();
        Mailbox.WaitCursor = Cursors.Wait;
        // Cleared before the fetch, so OnFinished reports a normal end unless ForceSyncCommand
        // sets it again.
        IsCancelled = false;
        client.FetchListAsync();
      }
      catch (System.InvalidOperationException ex)
      {
        StatusText = String.Format(Galrilix.Network.Emails.Properties.Resources.__788277540, ex.Message);
      }
      catch (MailOperationException ex)
      {
        StatusText = String.Format(Galrilix.Network.Emails.Properties.Resources._1657914149, ex.Message);
      }
    }

    /// <summary>
    /// Runs the Delete operation on the selected secondary inbox messages whose scope is All, taken
    /// from their folder or else from CurrentContext, or that are busy. It sets refreshPending so
    /// that OnSendCompleted rebuilds the pages afterwards.
    /// </summary>
    private void SendOutbox()
    {
      if (client.IsBusy || !client.IsConnected)
        return;

      try
      {
        // These callbacks write into InboxFolder.SecondaryPages on the UI thread, so the pages
        // must exist while the command runs.
        client.ProgressCallback = (count) => UiDispatcher.Invoke((Action<int>)((val) => InboxFolder.SecondaryPages.SelectedCount = val), count);
        client.TotalCallback = (count) => UiDispatcher.Invoke((Action<int>)((val) => InboxFolder.SecondaryPages.HighlightedCount = val), count);

        this.StatusText = Resources.__132965260;

        PopMessage[] messages =
          this.InboxFolder.SecondaryMessages.Where(m => m.IsSelected
                  && ((m.Folder == null ? CurrentContext.Scope : m.Folder.Scope) == FolderScope.All || m.IsBusy))
          .ToArray();

        IsBusy = true;
        refreshPending = true;

        InboxFolder.SecondaryPages.HighlightedCount = 0;
        Mailbox.WaitCursor = Cursors.Wait;
        client.RunCommandAsync(MailOperation.Delete, this.CurrentContext.Scope, messages);
      }
      catch (System.InvalidOperationException ex)
      {
        StatusText = String.Format(Galrilix.Network.Emails.Properties.Resources.__788277540, ex.Message);
      }
      catch (MailOperationException ex)
      {
        StatusText = String.Format(Galrilix.Network.Emails.Properties.Resources._1657914149, ex.Message);
      }
    }


    public ICommand RetrySyncCommand
    {
      get
      {
        return retrySyncCommand ?? (retrySyncCommand = new RelayCommand(
          () =>
          {
            ViewMode = 0; SyncMailbox();
          },
          CanSync));
      }
    }
    ICommand retrySyncCommand = null;

    public ICommand ForceSyncCommand
    {
      get
      {
        // Disconnects the client through the delegate's BeginInvoke, so the UI does not wait.
        // IsCancelled makes OnFinished show the cancelled status. Enabled only while a session is
        // active.
        return forceSyncCommand ?? new RelayCommand(
          () =>
          {
            Action act = () =>
            {
              IsCancelled = true;
              client.Disconnect(true, false);
            };
            IsBusy = true;
            act.BeginInvoke(null, null);
          },
          () => IsReceivable && IsSessionActive);
      }
    }
    ICommand forceSyncCommand = null;

    public ICommand RebuildIndexCommand
    {
      get
      {
        return rebuildIndexCommand ?? new RelayCommand(RebuildIndex, () =>
        {
          // Allowed only when the inbox exists, has no primary pages and is not loading.
          return InboxFolder != null && InboxFolder.PrimaryPages == null && InboxFolder.IsLoading == false;
        });
      }
    }
    ICommand rebuildIndexCommand = null;

    internal void RebuildIndex()
    {
      InboxFolder.LoadMessagesAsync();
    }

    #endregion Controls Command


    #region Attachment List saving

    public ICommand SaveAttachmentCommand
    {
      get
      {
        return saveAttachmentCommand ?? (saveAttachmentCommand = new RelayCommand<System.Net.Mail.Attachment>(SaveAttachment));
      }
    }
    public ICommand saveAttachmentCommand;

    /// <summary>
    /// Asks for a path, prefilled with the attachment name, and saves only when the dialog returns
    /// true.
    /// </summary>
    public void SaveAttachment(System.Net.Mail.Attachment attach)
    {
      SaveFileDialog dlg = new SaveFileDialog();
      dlg.FileName = attach.Name;

      if (dlg.ShowDialog().GetValueOrDefault())
      {
        AttachmentExtensions.Save(attach, dlg.FileName);
      }
    }

    #endregion Attachment List saving



    #region Log window
    ICommand composeCommand = null;
    public ICommand ComposeCommand
    {
      get
      {
        return composeCommand ?? (composeCommand = new RelayCommand(OpenComposeWindow, CanCompose));
      }
    }

    /// <summary>
    /// Keeps at most one log window open: the command is disabled while logWindow is set.
    /// </summary>
    public bool CanCompose()
    {
      return IsReceivable && logWindow == null;
    }

    LogWindow logWindow = null;
    /// <summary>
    /// Shows LogEntries in a window owned by the main window. The Closed handler clears logWindow,
    /// so ComposeCommand becomes available again.
    /// </summary>
    public void OpenComposeWindow()
    {
      logWindow = new LogWindow();
      logWindow.DataContext = LogEntries;
      logWindow.Owner = Application.Current.MainWindow;
      logWindow.Show();
      logWindow.Closed += (s, e) => logWindow = null;
    }
    #endregion Log window



    #region Folder Routing
    /// <summary>
    /// Resolves a list of folder keys: the first segment is matched against the top-level Folders
    /// by Key, and the rest goes to FindByPath. ['Inbox'] returns the inbox itself. An empty path
    /// or an unknown first segment returns null.
    /// </summary>
    public MailboxFolder FindFolder(List<string> path)
    {
      MailboxFolder folder = null;

      if (path.Count > 0)
      {
        foreach (var fldr in Folders)
        {
          if (fldr.Key == path[0])
          {
            if (path.Count == 1)
              return fldr;

            folder = fldr.FindByPath(path.Skip(1).ToList());
            break;
          }
        }
      }

      return folder;
    }

    #endregion Folder Routing



    #region Message database and names

    XmlDocument messageDatabase = null;
    public XmlDocument MessageDatabase
    {
      get
      {
        if (messageDatabase == null)
        {
          messageDatabase = new XmlDocument();
          // With a null XmlResolver, loading the drafts file resolves no external entities or
          // DTDs.
          messageDatabase.XmlResolver = null;
        }
        return messageDatabase;
      }
    }

    /// <summary>
    /// Shows a modal dialog for the mailbox default name and the account display name. Typed text
    /// is tracked through TextBoxChanged, and both buttons save the don't-show-again choice into
    /// NoNameWarning.
    /// </summary>
    private void AskForNames()
    {
      InfoDisplayDialog dlg = new InfoDisplayDialog();
      dlg.Height = 630.0;
      dlg.WindowTitle = Galrilix.Network.Emails.Properties.Resources._646948982;
      dlg.AppendBlock = Galrilix.Network.Emails.Properties.Resources.__750828418;

      string defaultName = "";
      string localName = "";
      bool dontShowAgain = false;

      // Fills the two boxes once the dialog has loaded; the local box shows the raw field, so it
      // is empty when the account has no name of its own.
      dlg.LoadCompleted = delegate
      {
        foreach (UIElement el in dlg.TrackedControls)
        {
          if (el is TextBox)
          {
            var txtbox = el as TextBox;
            if (txtbox.Name == "txtSysName")
            {
              txtbox.Text = this.Mailbox.DefaultName;
            }
            else if (txtbox.Name == "txtLocalName")
            {
              txtbox.Text = displayName;
            }
          }
        }
      };

      dlg.ButtonClick = delegate(object sender, RoutedEventArgs e)
      {
        Button btn = sender as Button;
        switch (btn.Name)
        {
          case "btnOKFd":

            // OK stores a changed, non-empty default name on the mailbox.
            if (!string.IsNullOrEmpty(defaultName) && defaultName != Mailbox.DefaultName)
              this.Mailbox.DefaultName = defaultName;
            if (!string.IsNullOrEmpty(localName))
            {
              DisplayName = localName;
              // A local name equal to the new default is not kept twice: the field goes back to
              // null without notification, and the getter returns the default.
              if (localName == defaultName)
                displayName = null;
            }

            NoNameWarning = dontShowAgain;

            dlg.Close();

            break;

          case "btnCancelFd":

            NoNameWarning = dontShowAgain;

            dlg.Close();
            break;
        }
      };

      // Refills a box with the current value: the mailbox default, or the effective DisplayName.
      dlg.AuxiliaryClick = delegate(object sender, RoutedEventArgs e)
      {
        TextBox txt = sender as TextBox;
        switch (txt.Name)
        {
          case "txtSysName":
            txt.Text = this.Mailbox.DefaultName;
            break;

          case "txtLocalName":
            txt.Text = DisplayName;
            break;
        }
      };

      dlg.TextBoxChanged = delegate(object sender, TextChangedEventArgs e)
      {
        TextBox txt = sender as TextBox;
        switch (txt.Name)
        {
          case "txtSysName":
            defaultName = txt.Text;
            break;

          case "txtLocalName":
            localName = txt.Text;
            break;
        }
      };

      dlg.CheckBoxClick = delegate(object sender, RoutedEventArgs e)
      {
        CheckBox chk = sender as CheckBox;
        dontShowAgain = chk.IsChecked.HasValue ? chk.IsChecked.Value : false;
      };

      dlg.ShowDialog();
    }

    #endregion Message database and names
  }
}
