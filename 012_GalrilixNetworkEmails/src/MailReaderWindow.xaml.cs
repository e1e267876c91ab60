/*
 * Wraps the MailReader control in a reusable window. Body and Message pass values straight to that
 * control. Closing only hides the window and clears the account's current message, so the same
 * instance can show later messages.
 */
using System.Windows;
using System.Web;
using System.Windows.Controls;
using Galrilix.Network.Emails.ViewModels;
namespace Galrilix.Network.Emails
{
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;
	

	public partial class MailReaderWindow : System.Windows.Window {
        public string Body
        {
            get
            {
                return MailReader.SourceUri;
            }
            set
            {
                MailReader.SourceUri = value;
            }
        }

        public PopMessage Message
        {
            set
            {
                MailReader.Message = value;
                // Restores a minimized window so that a newly assigned message is visible.
                if (WindowState == System.Windows.WindowState.Minimized) WindowState = System.Windows.WindowState.Normal;
            }
        } 
		public MailReaderWindow() {
			this.InitializeComponent();
		}

        private void Window_Closing_1(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Hide();
            // Cancelling keeps the window alive so it can be shown again.
            e.Cancel = true;
            if (this.DataContext is MailAccount)
                (this.DataContext as MailAccount).CurrentMessage = null;
        }
	}
}
