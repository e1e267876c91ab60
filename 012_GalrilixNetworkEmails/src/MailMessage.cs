using System;

namespace Galrilix.Network.Emails
{
    /// <summary>
    /// The mail program's message: 015's PopMessage derives from it and adds the POP3 state; this
    /// base holds what the program's lists, reader and writer keep beside it.
    /// </summary>
    public class MailMessage : System.Net.Mail.MailMessage
    {
        string messageId;
        /// <summary>The file name (without .eml) in the folder: for downloaded mail the POP3 UID that 015 sets
        /// (PopMessage.Uid) and names the file by, for mail found in the folder its FileId.</summary>
        public string MessageId { get { return messageId ?? (this as PopMessage)?.Uid; } set { messageId = value; } }
        /// <summary>The .eml file the message was read from, without .eml: the folder scan's name for MessageId.</summary>
        public string FileId { get { return MessageId; } set { MessageId = value; } }
        /// <summary>Only the headers are known.</summary>
        public bool IsPartial { get; set; }
        public bool IsModified { get; set; }
        /// <summary>Open elsewhere (reader or writer): a folder rescan leaves it as it is.</summary>
        public bool IsLocked { get; set; }
        public LumiSoft.Net.Mime.Mime MimeMessage { get; set; }

        public Action<PopMessage> ForwardAction = null;
        public Func<PopMessage, bool> CanForward = null;
    }
}
