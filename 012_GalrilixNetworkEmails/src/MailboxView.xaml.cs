/*
 * Shows a mailbox list and opens a selected message through the MailAccount view model held in
 * DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Galrilix.Network.Emails
{
    /// <summary>
    /// Interaction logic for MailboxView.xaml
    /// </summary>
    public partial class MailboxView : UserControl
    {
        public MailboxView()
        {
            InitializeComponent();
        }

        private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the first newly added item is opened; a change that only removes items makes no
            // call.
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                PopMessage curMail = e.AddedItems[0] as PopMessage;
                (this.DataContext as ViewModels.MailAccount).OpenMessage(curMail);
            }
        }

        private void ListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Unselecting lets the same item be selected and opened again.
            this.MailboxList.UnselectAll();
        }
    }
}
