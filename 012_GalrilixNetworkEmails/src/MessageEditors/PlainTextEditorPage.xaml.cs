/*
 * Code-behind for a WPF page whose constructor only loads its XAML layout, adding no handlers or
 * state.
 */
using System.Windows;
using System.Windows.Controls;

namespace Galrilix.Network.Emails.MessageEditors
{
    /// <summary>
    /// Interaction logic for PlainTextEditorPage.xaml
    /// </summary>
    public partial class PlainTextEditorPage : Page
    {
        public PlainTextEditorPage ()
        {
            InitializeComponent();
        }
    }
}
