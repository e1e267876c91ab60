/*
 * Fills a hint from the resources on load, and asks the application's view model to edit the
 * passphrase when a text box loses focus.
 */
using System.Windows;
using Galrilix.Network.Emails.ViewModels;
using Application = System.Windows.Application;

namespace Galrilix.Network.Emails.Controls
{
    public partial class SettingSimplifiedControl 
    {
        public SettingSimplifiedControl()
        {
            InitializeComponent();
            HintRun.Text = Properties.Resources.__342887129;
        }

        private void OnTextBoxLostFocus(object sender, RoutedEventArgs e)
        {
            // Relies on the running Application being an EmailApplication; the view model is taken
            // from it, not from DataContext.
            var vm = (Application.Current as EmailApplication).ViewModel;
            vm.EditPassphrase();
        }
    }
}
