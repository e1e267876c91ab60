/*
 * Pairs a mailbox view model with a text label.
 */
namespace Galrilix.Network.Emails.ViewModels
{
    public class SessionState
    {
        public MailboxViewModel Book { get; set; }
        public string Label { get; set; }
    }
}
