/*
 * Code-behind for the log window, which only builds its XAML-defined content in the constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace Galrilix.Network.Emails
{
    /// <summary>
    /// LogWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LogWindow : Controls.ChromeWindow
    {
        public LogWindow()
        {
            InitializeComponent();
        }
    }
}
