/*
 * Code-behind for a WPF page hosting an element named Editor, whose test button handler asks
 * Editor for its HTML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Galrilix.Network.Emails.MessageEditors
{
    /// <summary>
    /// Interaction logic for HtmlTextEditorPage.xaml
    /// </summary>
    public partial class HtmlTextEditorPage : Page
    {
        public HtmlTextEditorPage ()
        {
            InitializeComponent();
        }

        private void mBtnTest_Click (object sender, RoutedEventArgs e)
        {
            Editor.GetHtml();
        }
    }
}
