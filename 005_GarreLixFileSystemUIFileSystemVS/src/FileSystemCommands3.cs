/*
 * Declares twenty-two WPF routed commands owned by FileSystemCommands3, alongside a command type
 * over ColumnEntry2 entries whose constructors hand a handler, a filter and optionally an array of
 * matchers to CommandBase. The routed commands carry no logic of their own: WPF routes each one up
 * the element tree to a CommandBinding that refers to the same static instance. UI elements and
 * bindings must therefore use these fields, not new commands with equal names.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System.Windows;
    using System.Windows.Threading;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;

    /// <summary>
    /// The constructors are private, so instances can only be created from inside this class, while
    /// the static command fields need no instance at all.
    /// </summary>
    public class FileSystemCommands3 :
        CommandBase<ColumnEntry2>
    {
        /// <summary>
        /// Forwards exe and prob to CommandBase unchanged and supplies no validator array in this
        /// overload.
        /// </summary>
        private FileSystemCommands3(EntityHandler<ColumnEntry2> exe, EntityFilter<ColumnEntry2> prob)
            : base(exe, prob)
        { }
        /// <summary>
        /// Matches the two-argument overload but also forwards the validators array as given, with
        /// no null or length check made here.
        /// </summary>
        private FileSystemCommands3(EntityHandler<ColumnEntry2> exe, EntityFilter<ColumnEntry2> prob, EntityMatcher<ColumnEntry2>[] validators)
            : base(exe, prob, validators)
        { }
        /// <summary>
        /// Each name string equals its field name and each owner is this type. WPF matches bindings
        /// by object identity, so static readonly keeps one shared instance per command.
        /// </summary>
        public static readonly RoutedCommand CommandOne = new RoutedCommand("CommandOne", typeof(FileSystemCommands3));
        public static readonly RoutedCommand CommandTwo = new RoutedCommand("CommandTwo", typeof(FileSystemCommands3));
        public static readonly RoutedCommand CommandThree = new RoutedCommand("CommandThree", typeof(FileSystemCommands3));
        public static readonly RoutedCommand CommandFour = new RoutedCommand("CommandFour", typeof(FileSystemCommands3));
        public static readonly RoutedCommand CommandFive = new RoutedCommand("CommandFive", typeof(FileSystemCommands3));
        public static readonly RoutedCommand CommandSix = new RoutedCommand("CommandSix", typeof(FileSystemCommands3));
        public static readonly RoutedCommand CommandSeven = new RoutedCommand("CommandSeven", typeof(FileSystemCommands3));
        public static readonly RoutedCommand CommandEight = new RoutedCommand("CommandEight", typeof(FileSystemCommands3));
        public static readonly RoutedCommand CommandNine = new RoutedCommand("CommandNine", typeof(FileSystemCommands3));
        public static readonly RoutedCommand CommandTen = new RoutedCommand("CommandTen", typeof(FileSystemCommands3));
        public static readonly RoutedCommand CommandEleven = new RoutedCommand("CommandEleven", typeof(FileSystemCommands3));
        public static readonly RoutedCommand CommandTwelve = new RoutedCommand("CommandTwelve", typeof(FileSystemCommands3));
        public static readonly RoutedCommand CommandThirteen = new RoutedCommand("CommandThirteen", typeof(FileSystemCommands3));
        public static readonly RoutedCommand CommandFourteen = new RoutedCommand("CommandFourteen", typeof(FileSystemCommands3));
        public static readonly RoutedCommand CommandFifteen = new RoutedCommand("CommandFifteen", typeof(FileSystemCommands3));
        public static readonly RoutedCommand CommandSixteen = new RoutedCommand("CommandSixteen", typeof(FileSystemCommands3));
        public static readonly RoutedCommand CommandSeventeen = new RoutedCommand("CommandSeventeen", typeof(FileSystemCommands3));
        public static readonly RoutedCommand CommandEighteen = new RoutedCommand("CommandEighteen", typeof(FileSystemCommands3));
        public static readonly RoutedCommand CommandNineteen = new RoutedCommand("CommandNineteen", typeof(FileSystemCommands3));
        public static readonly RoutedCommand CommandTwenty = new RoutedCommand("CommandTwenty", typeof(FileSystemCommands3));
        public static readonly RoutedCommand CommandTwentyOne = new RoutedCommand("CommandTwentyOne", typeof(FileSystemCommands3));
        /// <summary>
        /// A command added after this one needs its own CommandBinding up the element tree,
        /// otherwise CanExecute reports false and bound controls stay disabled.
        /// </summary>
        public static readonly RoutedCommand CommandTwentyTwo = new RoutedCommand("CommandTwentyTwo", typeof(FileSystemCommands3));
    }
}
