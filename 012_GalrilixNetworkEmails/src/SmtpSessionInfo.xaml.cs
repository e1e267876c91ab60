using Aviad.WPF.Controls;

using System.Windows;
using System.Windows.Controls;
using Galrilix.Network.Emails.Controls;
using Galrilix.Network.Emails.ViewModels;

namespace Galrilix.Network.Emails
{
	/// <summary>
	/// Interaction logic for SmtpSessionInfo.xaml
	/// </summary>
	public partial class SmtpSessionInfoView : ChromeWindow
	{
		public SmtpSessionInfoView()
		{
			this.InitializeComponent();
		}

        /// <summary>
        /// Loaded event handler, switches to the second tab when the session has failed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // If DataContext is not a MailAccountViewModel, the cast gives null and the tab
            // selection is left unchanged.
            var sessionInfo = DataContext as MailAccountViewModel;
            if (sessionInfo != null && sessionInfo.CurrentViewModel != null && sessionInfo.CurrentViewModel.State.Status == SendStatus.Failed)
            {
                // Index 1 is the second tab, shown first on failure so the problem is visible at
                // once.
                SessionTabs.SelectedIndex = 1;
            }
        }
	}
}
