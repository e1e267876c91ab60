/*
 * Declares nine shared WPF routed commands next to a command type over Row entities, whose
 * constructors only pass a handler, a filter and optional matchers to CommandBase<Row>. The routed
 * commands hold no logic; WPF routes them through the element tree to whichever command bindings
 * handle them.
 */
using System.Windows.Input;
using System.Data.Linq;
using System.Runtime.CompilerServices;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class ShellCommands : CommandBase<Row>
    {
        #region Functions

        #region Constructor-related

        /// <summary>
        /// Forwards the handler and filter to the base type without matchers.
        /// </summary>
        private ShellCommands(EntityHandler<Row> exe, EntityFilter<Row> prob)
            : base(exe, prob)
        {
        }

        /// <summary>
        /// Same as the two-argument form, but also forwards the matcher array.
        /// </summary>
        private ShellCommands(EntityHandler<Row> exe, EntityFilter<Row> prob, EntityMatcher<Row>[] validators)
            : base(exe, prob, validators)
        {
        }
        #endregion
        #endregion
        #region Fields
        /// <summary>
        /// Each command is named after its field and owned by ShellCommands; being static readonly,
        /// one instance is shared by every binding that references it.
        /// </summary>
        public static readonly RoutedCommand ShellCommandOne = new RoutedCommand("ShellCommandOne", typeof(ShellCommands));
        public static readonly RoutedCommand ShellCommandTwo = new RoutedCommand("ShellCommandTwo", typeof(ShellCommands));
        public static readonly RoutedCommand ShellCommandThree = new RoutedCommand("ShellCommandThree", typeof(ShellCommands));
        public static readonly RoutedCommand ShellCommandFour = new RoutedCommand("ShellCommandFour", typeof(ShellCommands));
        public static readonly RoutedCommand ShellCommandFive = new RoutedCommand("ShellCommandFive", typeof(ShellCommands));
        public static readonly RoutedCommand ShellCommandSix = new RoutedCommand("ShellCommandSix", typeof(ShellCommands));
        public static readonly RoutedCommand ShellCommandSeven = new RoutedCommand("ShellCommandSeven", typeof(ShellCommands));
        public static readonly RoutedCommand ShellCommandEight = new RoutedCommand("ShellCommandEight", typeof(ShellCommands));
        public static readonly RoutedCommand ShellCommandNine = new RoutedCommand("ShellCommandNine", typeof(ShellCommands));
        #endregion
    }
}
