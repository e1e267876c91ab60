/*
 * Hosts the compose view for the MailAccount set as DataContext. When the account arrives, its
 * defaults are filled in and the reply and forward panels are set from the compose mode. Choosing
 * a format swaps a cached editor page into EditorFrame. Entering the second tab builds a MIME
 * message from the account and copies its headers into a PopMessage for the preview control.
 * Dragging hands the account out as drag data, and dropping a MessageItem imports it and refreshes
 * the panels.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Galrilix.Network.Emails.MessageEditors;
using Galrilix.Network.Emails.ViewModels;
using LumiSoft.Net.Mime;

namespace Galrilix.Network.Emails.Controls
{
    public partial class MailWriterPage : UserControl
    {
        /// <summary>
        /// Holds the page shown in EditorFrame. It is compared by reference, so selecting the
        /// format already shown does not navigate again.
        /// </summary>
        private Page currentEditor = null;
        /// <summary>
        /// Editor pages are created on first use and then kept for reuse.
        /// </summary>
        private PlainTextEditorPage plain = null;
        private HtmlTextEditorPage html = null;
        private NotImplementedMessagePage notImplemented = null;
        /// <summary>
        /// Starts at -1 so the first move to tab 1 counts as a change and builds the preview.
        /// </summary>
        private int lastTabIndex = -1;

        public MailWriterPage()
        {
            InitializeComponent();
        }

        private MailAccount CurrentAccount
        {
            get { return DataContext as MailAccount; }
        }

        /// <summary>
        /// Values that are not a MailAccount, including null, are ignored. Outgoing settings are
        /// pointed back at the account, and a format index of -1 (nothing selected) becomes 0, the
        /// first format.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            MailAccount account = e.NewValue as MailAccount;
            if (account != null)
            {
                if (account.OutgoingSettings != null)
                    account.OutgoingSettings.CurrentViewModel = account;
                if (account.MessageFormatIndex == -1)
                    account.MessageFormatIndex = 0;
                SetEditMode(account.ComposeState.Mode);
            }
        }

        /// <summary>
        /// Reply mode also turns off IncludeAttachments. Any mode other than these three leaves the
        /// panels as they were.
        /// </summary>
        private void SetEditMode(MessageEditMode mode)
        {
            switch (mode)
            {
                case MessageEditMode.NewMessage:
                    ReplyOptionsPanel.Visibility = Visibility.Collapsed;
                    ForwardOptionsPanel.Visibility = Visibility.Collapsed;
                    break;
                case MessageEditMode.ReplyMessage:
                    ReplyOptionsPanel.Visibility = Visibility.Visible;
                    ForwardOptionsPanel.Visibility = Visibility.Collapsed;
                    CurrentAccount.ComposeState.IncludeAttachments = false;
                    break;
                case MessageEditMode.ForwardMessage:
                    ReplyOptionsPanel.Visibility = Visibility.Collapsed;
                    ForwardOptionsPanel.Visibility = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// Only the first added item is used. An editor is given the account's ComposeState each
        /// time it becomes current.
        /// </summary>
        private void FormatSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                SegmentKindOption option = e.AddedItems[0] as SegmentKindOption;
                switch (option.Kind)
                {
                    case EditorKind.PlainTextMessage:
                        if (plain == null)
                            plain = new PlainTextEditorPage();
                        if (currentEditor != plain)
                        {
                            plain.DataContext = CurrentAccount.ComposeState;
                            EditorFrame.Navigate(plain);
                            currentEditor = plain;
                        }
                        break;
                    case EditorKind.RichTextMessage:
                        if (html == null)
                            html = new HtmlTextEditorPage();
                        if (currentEditor != html)
                        {
                            html.DataContext = CurrentAccount.ComposeState;
                            EditorFrame.Navigate(html);
                            currentEditor = html;
                        }
                        break;
                    // Image, audio and video share one placeholder page, which gets no
                    // DataContext.
                    case EditorKind.ImageLibrary:
                    case EditorKind.AudioMessage:
                    case EditorKind.VideoMessage:
                        if (notImplemented == null)
                            notImplemented = new NotImplementedMessagePage();
                        if (currentEditor != notImplemented)
                        {
                            EditorFrame.Navigate(notImplemented);
                            currentEditor = notImplemented;
                        }
                        break;
                }
            }
        }

        private void MessageTabs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Going from tab 0 to 1 builds the preview. A repeat event while tab 1 stays selected
            // does nothing.
            if (lastTabIndex != MessageTabs.SelectedIndex && MessageTabs.SelectedIndex == 1)
            {
                MailAccount account = CurrentAccount;
                // The current message's MIME is passed when there is one. If BuildMessage returns
                // null, the method returns before lastTabIndex is updated, so the next event on
                // tab 1 tries again.
                LumiSoft.Net.Mime.Mime mime = account.BuildMessage(account.CurrentMessage == null ? null : account.CurrentMessage.MimeMessage);
                if (mime == null)
                    return;
                PopMessage draft = new PopMessage();
                if (mime.MainEntity.From != null)
                {
                    // Only the first From entry is used.
                    MailboxAddress from = mime.MainEntity.From[0] as MailboxAddress;
                    string address = FormatAddress(from);
                    // If MailAddress rejects the text, From stays unset and the other headers are
                    // still copied.
                    try
                    {
                        draft.From = new System.Net.Mail.MailAddress(address);
                    }
                    catch
                    {
                    }
                }
                draft.Date = mime.MainEntity.Date;
                if (mime.MainEntity.To != null)
                    AddAddresses(mime.MainEntity.To, draft.To);
                draft.Subject = mime.MainEntity.Subject;
                if (mime.MainEntity.Cc != null)
                    AddAddresses(mime.MainEntity.Cc, draft.CC);
                if (mime.MainEntity.Bcc != null)
                    AddAddresses(mime.MainEntity.Bcc, draft.Bcc);
                if (mime.MainEntity.ReplyTo != null && mime.MainEntity.ReplyTo.Count > 0)
                    AddAddresses(mime.MainEntity.ReplyTo, draft.ReplyToList);
                draft.MimeMessage = mime;
                // Setting Message hands the finished draft to the preview control.
                DraftHostControl.Message = draft;
            }
            lastTabIndex = MessageTabs.SelectedIndex;
        }

        private static string FormatAddress(MailboxAddress address)
        {
            if (!string.IsNullOrEmpty(address.DisplayName))
                return "\"" + LumiSoft.Net.Core.CanonicalDecode(address.DisplayName) + "\" <" + address.EmailAddress + ">";
            return address.EmailAddress;
        }

        /// <summary>
        /// The foreach casts each entry to MailboxAddress. Entries that Add rejects are skipped,
        /// and the rest are still added.
        /// </summary>
        private static void AddAddresses(IEnumerable addresses, System.Net.Mail.MailAddressCollection target)
        {
            foreach (MailboxAddress address in addresses)
            {
                string text = FormatAddress(address);
                try
                {
                    target.Add(text);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// A drag starts while the left button is held. It carries the whole DataContext with the
        /// Link effect.
        /// </summary>
        private void DragHandle_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                DragDrop.DoDragDrop(DropTarget, DataContext, DragDropEffects.Link);
        }

        private void DropTarget_Drop(object sender, DragEventArgs e)
        {
            // The event is marked handled even when the data holds no MessageItem.
            e.Handled = true;
            object data = e.Data.GetData(typeof(MessageItem));
            if (data != null)
            {
                MessageItem item = data as MessageItem;
                CurrentAccount.ImportMessageData(item);
                // Importing may change ComposeState.Mode, so the panels are set again.
                SetEditMode(CurrentAccount.ComposeState.Mode);
            }
        }
    }
}
