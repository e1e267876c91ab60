/*
 * Sets the tab header angle from the UI culture on load and sends each newly selected message to
 * the MailAccountViewModel in DataContext to open its window.
 */
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Extra.Mail;
using Galrilix.Network.Emails;
using Pop3Downloader.ViewModels;

namespace Pop3Downloader
{
    public partial class MailboxEditView : UserControl
    {
        public MailboxEditView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Cultures named zh..., like zh-CN, get 0 degrees; all others, like en-US, get 90.
            if (Thread.CurrentThread.CurrentUICulture.Name.StartsWith("zh"))
                Pop3Downloader.Properties.Settings.Default.TabHeaderAngle = 0d;
            else
                Pop3Downloader.Properties.Settings.Default.TabHeaderAngle = 90d;
        }

        private void lstMailboxes_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Deselection alone, as after UnselectAll, has no added items and opens nothing.
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                PopMessage item = e.AddedItems[0] as PopMessage;
                (this.DataContext as MailAccountViewModel).ShowMessageWindow(item);
            }
        }

        private void lstMailboxes_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Clearing lets the same item be selected again, raising SelectionChanged anew.
            lstMailboxes.UnselectAll();
        }
    }
}
