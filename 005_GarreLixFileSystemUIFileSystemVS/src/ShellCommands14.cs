/*
 * Defines a command type over ItemSavedArgs and a set of shared WPF routed commands that it owns.
 * Its constructors pass a handler, a filter and optional matchers on to CommandBase, which does
 * the work.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class ShellCommands14 : CommandBase<ItemSavedArgs>
    {
        /// <summary>
        /// Private, so only code inside this class can create instances; no matchers are passed to
        /// the base.
        /// </summary>
        private ShellCommands14(EntityHandler<ItemSavedArgs> exe, EntityFilter<ItemSavedArgs> prob) :
            base(exe, prob) { }
        /// <summary>
        /// Also hands a matcher array to the base; how null or empty arrays behave is up to
        /// CommandBase.
        /// </summary>
        private ShellCommands14(EntityHandler<ItemSavedArgs> exe, EntityFilter<ItemSavedArgs> prob, EntityMatcher<ItemSavedArgs>[] validators) :
            base(exe, prob, validators) { }
        /// <summary>
        /// Static readonly, so each command is created once and shared by every user. A
        /// RoutedCommand runs nothing itself: executing it raises routed events that a
        /// CommandBinding in the element tree must handle.
        /// </summary>
        public static readonly System.Windows.Input.RoutedCommand ExecuteCommand = new
            System.Windows.Input.RoutedCommand("_374765115", typeof(ShellCommands14));
        public static readonly System.Windows.Input.RoutedCommand ResetCommand = new
            System.Windows.Input.RoutedCommand("__110778824", typeof(ShellCommands14));
        public static readonly System.Windows.Input.RoutedCommand SaveCommand = new
            System.Windows.Input.RoutedCommand("__650754729", typeof(ShellCommands14));
        public static readonly System.Windows.Input.RoutedCommand LoadCommand = new
            System.Windows.Input.RoutedCommand("_2021976344", typeof(ShellCommands14));
        public static readonly System.Windows.Input.RoutedCommand ValidateCommand = new
            System.Windows.Input.RoutedCommand("_1135915240", typeof(ShellCommands14));
        public static readonly System.Windows.Input.RoutedCommand ExportCommand = new
            System.Windows.Input.RoutedCommand("_2035038590", typeof(ShellCommands14));
        public static readonly System.Windows.Input.RoutedCommand ImportCommand = new
            System.Windows.Input.RoutedCommand("__1352766616", typeof(ShellCommands14));
        public static readonly System.Windows.Input.RoutedCommand RefreshCommand = new
            System.Windows.Input.RoutedCommand("_1819216183", typeof(ShellCommands14));
        public static readonly System.Windows.Input.RoutedCommand CancelCommand = new
            System.Windows.Input.RoutedCommand("__1976288150", typeof(ShellCommands14));
        /// <summary>
        /// Like the others, this is identified by its owner type and name string.
        /// </summary>
        public static readonly System.Windows.Input.RoutedCommand CloseCommand = new
            System.Windows.Input.RoutedCommand("__578192441", typeof(ShellCommands14));
    }
}
