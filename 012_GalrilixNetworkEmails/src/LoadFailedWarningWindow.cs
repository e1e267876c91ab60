using System.Windows;
using System.Windows.Controls;

namespace Galrilix.Network.Emails
{
    /// <summary>
    /// Tells that a mailbox set could not be opened or that the master key did not match.
    /// MailboxViewModel hands in how many wrong keys came before this one.
    /// </summary>
    public class LoadFailedWarningWindow : Window
    {
        public int AttemptCount = 0;

        public LoadFailedWarningWindow()
        {
            Title = "Mailbox set";
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ResizeMode = ResizeMode.NoResize;
            var ok = new Button { Content = "OK", IsDefault = true, IsCancel = true, Margin = new Thickness(8), Width = 80 };
            ok.Click += (s, e) => Close();
            var text = new TextBlock { Margin = new Thickness(12) };
            Loaded += (s, e) => text.Text = AttemptCount > 0
                ? string.Format("The mailbox set could not be opened ({0} failed attempts).", AttemptCount + 1)
                : "The mailbox set could not be opened.";
            var panel = new StackPanel();
            panel.Children.Add(text);
            panel.Children.Add(ok);
            Content = panel;
        }
    }
}
