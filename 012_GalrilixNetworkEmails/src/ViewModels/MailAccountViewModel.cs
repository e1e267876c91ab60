using System;
using System.Xml;

namespace Galrilix.Network.Emails.ViewModels
{
    /// <summary>
    /// The sending (SMTP) settings of an account, kept in the account's "smtp" node: server, sender
    /// and reply-to address, and the password, stored hex-encoded and encrypted with the mailbox
    /// set's cipher like the account's own password. ParentViewModel is the account that owns the
    /// settings; CurrentViewModel is the account that composes with them now.
    /// </summary>
    public class MailAccountViewModel : ObservableViewModel
    {
        string encryptedPassword = null;

        /// <summary>Set once the message being written was kept; the writer then closes without asking.</summary>
        public bool isDirty = false;

        public MailAccount ParentViewModel { get; set; }
        public MailAccount CurrentViewModel { get; set; }
        public PopMessage CurrentMessage { get; set; }

        public string Host { get; set; }
        public int Port { get; set; } = 25;
        public bool UseSsl { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string SenderDisplayName { get; set; }
        public string SenderAddress { get; set; }
        public string ReplyToAddress { get; set; }
        public bool IsEnabled { get; set; } = true;

        /// <summary>
        /// A server is all that sending needs; the user name falls back to the parent's. A well-known
        /// site's server is its provider's, not yet an account's: such a site has no folders (EnsureFolders).
        /// </summary>
        public bool IsConfigured
        {
            get { return !string.IsNullOrEmpty(Host) && (ParentViewModel == null || !ParentViewModel.IsWellKnownSite); }
        }

        /// <summary>Set by Validate: a server and a port that a socket can take.</summary>
        public bool IsValid { get; private set; }

        public void Validate()
        {
            IsValid = IsConfigured && Port > 0 && Port <= 65535;
        }

        /// <summary>Host, port and SSL, as a known site's configuration gives them.</summary>
        public void LoadConnectionSettings(XmlNode node)
        {
            XmlAttribute att = node.Attributes["host"];
            if (att != null)
                Host = att.Value;

            att = node.Attributes["port"];
            int nVal;
            if (att != null && int.TryParse(att.Value, out nVal))
                Port = nVal;

            att = node.Attributes["enable_ssl"];
            if (att != null)
                UseSsl = att.Value == "true";
        }

        public void LoadFromXml(XmlNode node)
        {
            LoadConnectionSettings(node);

            XmlAttribute att = node.Attributes["user_name"];
            if (att != null)
                UserName = att.Value;

            att = node.Attributes["sender_name"];
            if (att != null)
                SenderDisplayName = att.Value;

            att = node.Attributes["sender_address"];
            if (att != null)
                SenderAddress = att.Value;

            att = node.Attributes["reply_to"];
            if (att != null)
                ReplyToAddress = att.Value;

            att = node.Attributes["enabled"];
            if (att != null)
                IsEnabled = att.Value == "true";

            att = node.Attributes["password"];
            if (att != null)
                encryptedPassword = att.Value == "null" ? null : att.Value;
        }

        public void SaveToXml(XmlNode node)
        {
            Append(node, "host", Host);
            Append(node, "port", Port.ToString());
            Append(node, "enable_ssl", UseSsl ? "true" : "false");
            Append(node, "user_name", UserName);
            Append(node, "sender_name", SenderDisplayName);
            Append(node, "sender_address", SenderAddress);
            Append(node, "reply_to", ReplyToAddress);
            Append(node, "enabled", IsEnabled ? "true" : "false");
            Append(node, "password", encryptedPassword == null ? "null" : encryptedPassword);
        }

        static void Append(XmlNode node, string name, string value)
        {
            XmlAttribute att = node.OwnerDocument.CreateAttribute(name);
            att.Value = value ?? "";
            node.Attributes.Append(att);
        }

        /// <summary>
        /// Same scheme as the account's password: only while the mailbox set is unlocked, and only
        /// when the parent remembers passwords; otherwise the stored cipher text is cleared.
        /// </summary>
        public void EncryptPassword()
        {
            if (ParentViewModel == null || !ParentViewModel.Mailbox.IsUnlocked)
                return;

            if (!string.IsNullOrEmpty(Password) && ParentViewModel.RememberPassword)
            {
                encryptedPassword = MailboxCrypto.EncryptPassword(ParentViewModel.Mailbox.Cipher, Password);
            }
            else
                encryptedPassword = null;
        }

        public void DecryptPassword(bool keepIfEmpty)
        {
            if (!string.IsNullOrEmpty(encryptedPassword))
            {
                Password = MailboxCrypto.DecryptPassword(ParentViewModel.Mailbox.Cipher, encryptedPassword);
            }
            else if (!keepIfEmpty)
                Password = "";
        }

        public void ClearPassword()
        {
            Password = "";
        }

        /// <summary>The connection and sender, without the password.</summary>
        public void CopyBasicFrom(MailAccountViewModel other)
        {
            Host = other.Host;
            Port = other.Port;
            UseSsl = other.UseSsl;
            UserName = other.UserName;
            SenderDisplayName = other.SenderDisplayName;
            SenderAddress = other.SenderAddress;
            ReplyToAddress = other.ReplyToAddress;
            IsEnabled = other.IsEnabled;
        }

        public void CopyFrom(MailAccountViewModel other)
        {
            CopyBasicFrom(other);
            Password = other.Password;
            encryptedPassword = other.encryptedPassword;
            ParentViewModel = other.ParentViewModel;
            CurrentViewModel = other.CurrentViewModel;
        }

        /// <summary>Tells the bindings that the settings changed after an edit.</summary>
        public void UpdateCanSend()
        {
            RaisePropertyChanged("IsConfigured");
        }

        public bool CanReply(PopMessage message)
        {
            return message != null && IsConfigured;
        }

        public bool CanForward(PopMessage message)
        {
            return message != null && IsConfigured;
        }

        public void ExecuteReply(PopMessage message)
        {
            Compose(message, MessageEditMode.ReplyMessage);
        }

        public void ExecuteForward(PopMessage message)
        {
            Compose(message, MessageEditMode.ForwardMessage);
        }

        /// <summary>
        /// The composing account takes the message as the one replied to or forwarded, and its
        /// writer window opens on it.
        /// </summary>
        void Compose(PopMessage message, MessageEditMode mode)
        {
            MailAccount account = CurrentViewModel ?? ParentViewModel;
            if (account == null)
                return;

            CurrentMessage = message;
            account.CurrentMessage = message;
            account.ComposeState.Mode = mode;

            var window = new MailWriterWindow();
            window.DataContext = account;
            window.Show();
        }
    }
}
