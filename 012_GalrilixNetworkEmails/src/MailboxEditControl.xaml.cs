/*
 * Shows a mailbox list whose selection opens a message through the MailAccount view model held in
 * DataContext, and on load picks the shared EmailContentWidth setting from the UI culture.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Galrilix.Network.Emails
{
    /// <summary>
    /// Interaction logic for MailboxEditControl.xaml
    /// </summary>
    public partial class MailboxEditControl : UserControl
    {
        public MailboxEditControl()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Cultures named zh-CN, zh-TW and the like get width 0; any other culture, such as
            // en-US, gets 90.
            if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name.StartsWith("zh"))
                Galrilix.Network.Emails.Properties.Settings.Default.EmailContentWidth = 0;
            else
                Galrilix.Network.Emails.Properties.Settings.Default.EmailContentWidth = 90;
        }

        private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                PopMessage curMail = e.AddedItems[0] as PopMessage;
                (this.DataContext as ViewModels.MailAccount).OpenMessage(curMail);
            }
        }

        /// <summary>
        /// Clearing the selection lets a later click on the same item raise SelectionChanged and
        /// open it again.
        /// </summary>
        private void ListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            this.MailboxList.UnselectAll();
        }
    }
}
