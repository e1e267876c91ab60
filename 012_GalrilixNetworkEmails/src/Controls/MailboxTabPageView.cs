/*
 * A WPF user control bound to a MailAccount through its DataContext, with increase and decrease
 * click handlers that check for a bound account in view mode 1.
 */
using Microsoft.Windows.Controls;
using System.IO.Compression;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Xml.Serialization;
using Microsoft.Win32;
using WPFUI = Microsoft.Windows.Controls;
using System.Security.Permissions;

using System.Windows.Media.Effects;
namespace Galrilix.Network.Emails.Controls
{
    using Galrilix.Network.Emails.ViewModels;

    public partial class MailboxTabPageView : UserControl
    {
        /// <summary>
        /// The as cast yields null when the DataContext is missing or is not a MailAccount, which
        /// is why both handlers test for null before reading ViewMode.
        /// </summary>
        MailAccount Account { get { return this.DataContext as MailAccount; } }

        public MailboxTabPageView()
        {
            InitializeComponent();
        }

        private void OnIncreaseClick(object sender, RoutedEventArgs e)
        {
            if (Account != null && Account.ViewMode == 1)
            {
            }
        }

        private void OnDecreaseClick(object sender, RoutedEventArgs e)
        {
            if (Account != null && Account.ViewMode == 1)
            {
            }
        }
    }
}
