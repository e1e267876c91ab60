/*
 * Code-behind for a WPF page that only loads its XAML-defined layout in the constructor, with no
 * handlers.
 */
using System.Windows;
using System.Windows.Controls;

namespace Galrilix.Network.Emails.MessageEditors
{
    /// <summary>
    /// Interaction logic for NotImplMsgPage.xaml
    /// </summary>
    public partial class NotImplementedMessagePage : Page
    {
        public NotImplementedMessagePage ()
        {
            InitializeComponent();
        }
    }
}
