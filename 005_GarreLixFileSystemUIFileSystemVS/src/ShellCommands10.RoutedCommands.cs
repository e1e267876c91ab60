/*
 * Declares nine WPF routed commands owned by ShellCommands10, each a static readonly field created
 * once when the type is initialised, so every binding and input gesture that refers to a field
 * shares one command instance. A RoutedCommand runs no logic itself; invoking it raises routed
 * events that a CommandBinding somewhere up the element tree must handle.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System.Windows.Input;

    public partial class ShellCommands10
    {
        public static readonly RoutedCommand CommandOne = new RoutedCommand("CommandOne", typeof(ShellCommands10));
        public static readonly RoutedCommand CommandTwo = new RoutedCommand("CommandTwo", typeof(ShellCommands10));
        public static readonly RoutedCommand CommandThree = new RoutedCommand("CommandThree", typeof(ShellCommands10));
        public static readonly RoutedCommand CommandFour = new RoutedCommand("CommandFour", typeof(ShellCommands10));
        public static readonly RoutedCommand CommandFive = new RoutedCommand("CommandFive", typeof(ShellCommands10));
        public static readonly RoutedCommand CommandSix = new RoutedCommand("CommandSix", typeof(ShellCommands10));
        public static readonly RoutedCommand CommandSeven = new RoutedCommand("CommandSeven", typeof(ShellCommands10));
        public static readonly RoutedCommand CommandEight = new RoutedCommand("CommandEight", typeof(ShellCommands10));
        public static readonly RoutedCommand CommandNine = new RoutedCommand("CommandNine", typeof(ShellCommands10));
    }
}
