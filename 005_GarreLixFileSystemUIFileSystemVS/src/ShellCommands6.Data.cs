/*
 * Declares six static RoutedCommand instances, each named and owned by ShellCommands6, that WPF
 * elements can reference. Their handlers are found through CommandBindings as the command routes
 * up the element tree.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Resources;


using System.Linq.Expressions;

using System.Data.Linq;





namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class ShellCommands6
    {
        /// <summary>
        /// Each name string matches its field name.
        /// </summary>
        public static readonly RoutedCommand FirstCommand = new RoutedCommand("FirstCommand", typeof(ShellCommands6));
        public static readonly RoutedCommand SecondCommand = new RoutedCommand("SecondCommand", typeof(ShellCommands6));
        public static readonly RoutedCommand ThirdCommand = new RoutedCommand("ThirdCommand", typeof(ShellCommands6));
        public static readonly RoutedCommand FourthCommand = new RoutedCommand("FourthCommand", typeof(ShellCommands6));
        public static readonly RoutedCommand FifthCommand = new RoutedCommand("FifthCommand", typeof(ShellCommands6));
        public static readonly RoutedCommand SixthCommand = new RoutedCommand("SixthCommand", typeof(ShellCommands6));
    }
}
