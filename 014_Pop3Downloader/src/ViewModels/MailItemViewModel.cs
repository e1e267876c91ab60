/*
 * Holds a mail item's display name and the mailbox view model it belongs to, as plain read-write
 * properties without change notification.
 */
namespace Pop3Downloader.ViewModels
{
    public class MailItemViewModel
    {
        MailboxViewModel _folder;
        string _displayName;

        public MailboxViewModel Folder
        {
            get { return _folder; }
            set { _folder = value; }
        }

        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

    }
}
