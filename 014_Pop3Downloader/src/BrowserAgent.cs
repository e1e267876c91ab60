using Galrilix.Network.Emails.ViewModels;

namespace Pop3Downloader
{
    /// <summary>
    /// The mail browser that MailboxViewModel creates by name in its own AppDomain: the mail program's
    /// EmailFileBrowser (the file-system shell over the downloaded .eml files), busy while its window is open.
    /// </summary>
    public class BrowserAgent : EmailFileBrowser
    {
        public bool _bIsBusy
        {
            get { return IsOpen; }
        }
    }
}
