/*
 * Sends each message newly selected in the list to the MailAccountViewModel in DataContext to open
 * its window; double-clicking clears the selection.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Extra.Mail;
using Galrilix.Network.Emails;
using Pop3Downloader.ViewModels;

namespace Pop3Downloader
{
    public partial class MailboxView : UserControl
    {
        public MailboxView()
        {
            InitializeComponent();
        }

        private void lstMails_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // UnselectAll raises this event with no added items, which are skipped.
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                PopMessage item = e.AddedItems[0] as PopMessage;
                (this.DataContext as MailAccountViewModel).ShowMessageWindow(item);
            }
        }

        private void lstMails_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Without this, clicking an already selected item would not raise SelectionChanged and
            // so would not reopen it.
            lstMails.UnselectAll();
        }
    }
}
