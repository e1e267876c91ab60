// The events of the SMTP sender (BulkMailer). BulkMailer.cs names two of its delegates by other names than
// the ones MailEventHandlers.cs and MessageStatus.cs declare; the aliases join them.
global using ProgressEventHandler = Galrilix.Network.Emails.Services.PartOfMessageEventHandler;
global using SendJobCompletedHandler = Galrilix.Network.Emails.Services.SendJobEventHandler;
using System;

namespace Galrilix.Network.Emails.Services
{
    public delegate void SendErrorEventHandler(object sender, SendErrorEventArgs e);

    public enum MailErrorKind { SMTPErrorType_SendMessage }

    /// <summary>A sending job (one group of recipients) that started or ended.</summary>
    public class SendJob_EventArgs : EventArgs
    {
        public SendJob_EventArgs(string jobID, string[] recipients, string host) : this(jobID, recipients, new string[0], host) { }

        public SendJob_EventArgs(string jobID, string[] recipients, string[] failedRecipients, string host)
        {
            JobID = jobID;
            Recipients = recipients;
            FailedRecipients = failedRecipients;
            Host = host;
        }

        public string JobID { get; private set; }
        public string[] Recipients { get; private set; }
        public string[] FailedRecipients { get; private set; }
        public string Host { get; private set; }
    }

    public class EmailEventArgs : EventArgs
    {
    }
}
