/*
 * Asks, when a compose window closes, whether to save what was written as a draft. The closing
 * handler shows an InfoDisplayDialog, and that dialog's lambdas record the pressed button and the
 * typed draft name in captured local variables. After ShowDialog returns, the captured cancel flag
 * decides whether the close goes ahead. Once the window has closed, the account's addresses are
 * cleared.
 */
using System;
using System.Windows;
using Galrilix.Network.Emails.Properties;
using System.Windows.Controls;
using Galrilix.Network.Emails.ViewModels;

namespace Galrilix.Network.Emails
{
    using System;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;

	public partial class MailWriterWindow : System.Windows.Window {

		public MailWriterWindow() {
			this.InitializeComponent();
		}

        private MailAccount vm => DataContext as MailAccount;
        private void Window_Closing_1(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The prompt appears only when the account has addresses and OutgoingSettings.isDirty
            // is false; in every other case the close proceeds.
            if (vm != null && !vm.OutgoingSettings.isDirty  && vm.HasAddresses )
            {
                var dlg = new InfoDisplayDialog();
                dlg.WindowTitle = Properties.Resources.MailWriterWindow_Window_Closing_1_Press_back_to_save_draft;
                dlg.AppendBlock = Properties.Resources.MailWriterWindow_Window_Closing_1_Press_cancel_to_cancel_the_operation;
                var cancel = false;
                // This is the default draft name, which is replaced by the dialog text box's
                // contents on each change.
                var draftname = Properties.Resources.MailWriterWindow_Window_Closing_1_prime_untitled;
                dlg.ButtonClick = (_e, args) =>
                {
                    if (_e is Button)
                    {
                        var b = _e as Button;
                        switch (b.Name)
                        {
                            case "btnBack":
                                // Back is the only button that sets cancel, and it keeps the
                                // compose window open.
                                cancel = true;
                                dlg.Close();
                                break;
                            case "btnCancel":
                                dlg.Close();
                                break;
                            case "btnSave":
                                if (vm != null)
                                {
                                    var doc = vm.MessageDatabase;
                                    // Builds a message from the account's message database, names
                                    // it, and adds it to the drafts; saving does not stop the
                                    // close.
                                    var csr = vm.ExportMessageData(doc);
                                    csr.Name = draftname;
                                    vm.DraftMessage.Messages.Add(csr);

                                }

                                dlg.Close();
                                break;
                        }
                    }
                };
                dlg.TextBoxChanged = 
                (_e, args) =>
                {
                    var txtbox = _e as TextBox;
                    draftname = txtbox.Text;
                };
                dlg.ShowDialog();
                // Read here because the modal ShowDialog blocks until a button handler closes the
                // dialog.
                e.Cancel = cancel;
            }
            else e.Cancel = false;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            if (vm != null)
            {
                vm.ClearAddresses();
            }
        }

        private void Grid_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }
    }
}
