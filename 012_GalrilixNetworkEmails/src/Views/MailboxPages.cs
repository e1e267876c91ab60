/*
 * Code-behind for three WPF pages that show mail accounts. Two pages react to a list selection by
 * binding the chosen MailAccount to the detail grid and the title, and make the grid visible for
 * receivable accounts. FisheyeView also builds a MailboxTabPageView whenever its DataContext
 * changes, and shows it through pageTransition on each selection.
 */
using System.Windows.Controls;
using Galrilix.Network.Emails.Controls;
using Galrilix.Network.Emails.ViewModels;
using System.Windows;

namespace Galrilix.Network.Emails.Views {
    /// <summary>
    /// Interaction logic for FisheyeView.xaml
    /// </summary>
    public partial class FisheyeView : Page {
        public FisheyeView() {
            InitializeComponent();
            // Selects the first account once the list has been built.
            mailboxList.SelectedIndex = 0;
        }

        EmailViewHost emailViewHost;

        MailboxTabPageView tabPageView = null;
        /// <summary>
        /// Only the first added item is used; "as" gives null for an item that is not a
        /// MailAccount, and reading IsReceivable on null would then throw.
        /// </summary>
        void mailboxList_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (e.AddedItems != null && e.AddedItems.Count > 0) {
                MailAccount item = e.AddedItems[0] as MailAccount;
                detailGrid.DataContext = item;
                titleText.DataContext = item;
                if (item.IsReceivable)
                    detailGrid.Visibility = Visibility.Visible;
                // The tab page is created in Page_DataContextChanged and stays null until that
                // handler has run.
                pageTransition.ShowPage(tabPageView);
            }
        }

        void EmailViewHost_Loaded(object sender, RoutedEventArgs e) {
            // The cast throws if the sender is not an EmailViewHost.
            emailViewHost = (EmailViewHost)sender;
        }

        void Page_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
            // A new tab page is made on every DataContext change and becomes the grid's context,
            // replacing any account set by a selection.
            tabPageView = new MailboxTabPageView();
            detailGrid.DataContext = tabPageView;
            detailGrid.Visibility = System.Windows.Visibility.Visible;
        }
    }

    /// <summary>
    /// Interaction logic for MailboxesListView.xaml
    /// </summary>
    public partial class MailboxesListView : Page {

        public MailboxesListView() {
            InitializeComponent();
            // The grid starts hidden with no context until a receivable account is selected.
            detailGrid.DataContext = null;
            detailGrid.Visibility = System.Windows.Visibility.Hidden;
            mailboxList.SelectedIndex = 0;
        }
        void mailboxList_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (e.AddedItems != null && e.AddedItems.Count > 0) {
                MailAccount item = e.AddedItems[0] as MailAccount;
                detailGrid.DataContext = item;
                titleText.DataContext = item;
                if (item.IsReceivable)
                    detailGrid.Visibility = Visibility.Visible;

            }
        }
    }

    /// <summary>
    /// Interaction logic for MailboxesTabView.xaml
    /// </summary>
    public partial class MailboxesTabView : Page {
        public MailboxesTabView() {
            InitializeComponent();
        }
        void tabControl_SelectionChanged(object sender, SelectionChangedEventArgs e) {
        }
    }
}
