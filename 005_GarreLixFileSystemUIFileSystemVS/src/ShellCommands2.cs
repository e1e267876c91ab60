/*
 * Declares 28 WPF routed commands as static readonly fields on a class built on
 * CommandBase<FolderNode>. Each command is created once, when the type initializes. Input bindings
 * and command bindings match by the instance itself, so all code must use these fields rather than
 * build new commands with the same names. Both constructors are private and only forward their
 * arguments to the base, so only code inside this class can create instances.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using RoutedCommand = System.Windows.Input.RoutedCommand;
    public class ShellCommands2 : CommandBase<FolderNode>
    {
        /// <summary>
        /// Passes the handler and filter straight to the base constructor and adds no state of its
        /// own.
        /// </summary>
        private ShellCommands2(EntityHandler<FolderNode> exe, EntityFilter<FolderNode> prob) : base(exe, prob) { }
        /// <summary>
        /// Same as the two-argument form, but also hands the base an array of matchers.
        /// </summary>
        private ShellCommands2(EntityHandler<FolderNode> exe, EntityFilter<FolderNode> prob, EntityMatcher<FolderNode>[] validators) : base(exe, prob, validators) { }
        /// <summary>
        /// RoutedCommand takes a name and an owning type; both serve only to identify the command.
        /// Executing it does no work itself: it raises routed events, and a CommandBinding for that
        /// command somewhere along the element route must handle them, or CanExecute reports false.
        /// </summary>
        public static readonly RoutedCommand ShellCommand01 = new RoutedCommand("_374765115",typeof(ShellCommands2));
        public static readonly RoutedCommand ShellCommand02 = new RoutedCommand("__110778824",typeof(ShellCommands2));
        public static readonly RoutedCommand ShellCommand03 = new RoutedCommand("__1233485897",typeof(ShellCommands2));
        public static readonly RoutedCommand ShellCommand04 = new RoutedCommand("__995522896", typeof(ShellCommands2));
        public static readonly RoutedCommand ShellCommand05 = new RoutedCommand("_1152018234",typeof(ShellCommands2));
        public static readonly RoutedCommand ShellCommand06 = new RoutedCommand("__1500557543",typeof(ShellCommands2));
        public static readonly RoutedCommand ShellCommand07 = new RoutedCommand("__1351496667",typeof(ShellCommands2));
        public static readonly RoutedCommand ShellCommand08 = new RoutedCommand("__363692914",typeof(ShellCommands2));
        public static readonly RoutedCommand ShellCommand09 = new RoutedCommand("__1750952467",typeof(ShellCommands2));
        public static readonly RoutedCommand ShellCommand10 = new RoutedCommand("_1407719794",typeof(ShellCommands2));
        public static readonly RoutedCommand ShellCommand11 = new RoutedCommand("_1706537166",typeof(ShellCommands2));
        public static readonly RoutedCommand ShellCommand12 = new RoutedCommand("__522482400",typeof(ShellCommands2));
        public static readonly RoutedCommand ShellCommand13 = new RoutedCommand("_171445853",typeof(ShellCommands2));
        public static readonly RoutedCommand ShellCommand14 = new RoutedCommand("__1638233560",typeof(ShellCommands2));
        public static readonly RoutedCommand ShellCommand15 = new RoutedCommand("_944623696",typeof(ShellCommands2));
        public static readonly RoutedCommand ShellCommand16 = new RoutedCommand("_1337573414", typeof(ShellCommands2));
        public static readonly RoutedCommand ShellCommand17 = new RoutedCommand("_659531451",typeof(ShellCommands2));
        public static readonly RoutedCommand ShellCommand18 = new RoutedCommand("__1720866046", typeof(ShellCommands2));
        public static readonly RoutedCommand ShellCommand19 = new RoutedCommand("_107375476",typeof(ShellCommands2));
        public static readonly RoutedCommand ShellCommand20 = new RoutedCommand("_1816232327", typeof(ShellCommands2));
        public static readonly RoutedCommand ShellCommand21 = new RoutedCommand("__1906277090", typeof(ShellCommands2));
        public static readonly RoutedCommand ShellCommand22 = new RoutedCommand("__1774666062",typeof(ShellCommands2));
        public static readonly RoutedCommand ShellCommand23 = new RoutedCommand("_1008106739",typeof(ShellCommands2));
        public static readonly RoutedCommand ShellCommand24 = new RoutedCommand("_872558534",typeof(ShellCommands2));
        public static readonly RoutedCommand ShellCommand25 = new RoutedCommand("__19989328", typeof(ShellCommands2));
        public static readonly RoutedCommand ShellCommand26 = new RoutedCommand("_627385665", typeof(ShellCommands2));
        public static readonly RoutedCommand ShellCommand27 = new RoutedCommand("_648477328", typeof(ShellCommands2));
        /// <summary>
        /// The twenty-eighth and last command, declared in the same way as the ones above.
        /// </summary>
        public static readonly RoutedCommand ShellCommand28 = new RoutedCommand("_1828025887",typeof(ShellCommands2));
    }
}
