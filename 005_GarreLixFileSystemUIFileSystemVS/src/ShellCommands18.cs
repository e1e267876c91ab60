/*
 * Declares seven WPF routed commands owned by a command class over tree items; the commands hold
 * no logic, so handling comes from command bindings that match these static instances as the
 * command routes through the element tree.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class ShellCommands18 : CommandBase<TreeItem>
    {
        /// <summary>
        /// Private, so instances can only be made from inside this class; arguments go straight to
        /// the base constructor.
        /// </summary>
        private ShellCommands18(EntityHandler<TreeItem> exe, EntityFilter<TreeItem> prob) : base(exe, prob) { }
        /// <summary>
        /// Also hands an array of matchers to the base.
        /// </summary>
        private ShellCommands18(EntityHandler<TreeItem> exe, EntityFilter<TreeItem> prob, EntityMatcher<TreeItem>[] validators) : base(exe, prob, validators) { }

        /// <summary>
        /// Static readonly, so every binding refers to one shared object; the name and owner type
        /// identify it to WPF.
        /// </summary>
        public static readonly System.Windows.Input.RoutedCommand FirstCommand = new System.Windows.Input.RoutedCommand("FirstCommand", typeof(ShellCommands18));
        public static readonly System.Windows.Input.RoutedCommand SecondCommand = new System.Windows.Input.RoutedCommand("SecondCommand", typeof(ShellCommands18));
        public static readonly System.Windows.Input.RoutedCommand ThirdCommand = new System.Windows.Input.RoutedCommand("ThirdCommand", typeof(ShellCommands18));
        public static readonly System.Windows.Input.RoutedCommand FourthCommand = new System.Windows.Input.RoutedCommand("FourthCommand", typeof(ShellCommands18));
        public static readonly System.Windows.Input.RoutedCommand FifthCommand = new System.Windows.Input.RoutedCommand("FifthCommand", typeof(ShellCommands18));
        public static readonly System.Windows.Input.RoutedCommand SixthCommand = new System.Windows.Input.RoutedCommand("SixthCommand", typeof(ShellCommands18));
        public static readonly System.Windows.Input.RoutedCommand SeventhCommand = new System.Windows.Input.RoutedCommand("SeventhCommand", typeof(ShellCommands18));
    }
}
