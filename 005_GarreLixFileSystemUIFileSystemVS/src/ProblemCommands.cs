/*
 * Declares six routed commands owned by ProblemCommands, a CommandBase over FileItem17 built from
 * a handler, a filter and, optionally, an array of matchers, all passed straight to the base
 * class.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System.Windows;
    using System.Windows.Input;

    public class ProblemCommands : CommandBase<FileItem17>
    {
        public static readonly RoutedCommand PrimaryCommand = new RoutedCommand("PrimaryCommand", typeof(ProblemCommands));
        public static readonly RoutedCommand SecondaryCommand = new RoutedCommand("SecondaryCommand", typeof(ProblemCommands));
        public static readonly RoutedCommand TertiaryCommand = new RoutedCommand("TertiaryCommand", typeof(ProblemCommands));
        public static readonly RoutedCommand QuaternaryCommand = new RoutedCommand("QuaternaryCommand", typeof(ProblemCommands));
        public static readonly RoutedCommand QuinaryCommand = new RoutedCommand("QuinaryCommand", typeof(ProblemCommands));
        public static readonly RoutedCommand SenaryCommand = new RoutedCommand("SenaryCommand", typeof(ProblemCommands));

        /// <summary>
        /// Both constructors are private, so no code outside this class can create an instance; the
        /// commands above are reached through the static fields without one.
        /// </summary>
        private ProblemCommands(EntityHandler<FileItem17> exe, EntityFilter<FileItem17> prob)
            : base(exe, prob) { }

        private ProblemCommands(EntityHandler<FileItem17> exe, EntityFilter<FileItem17> prob, EntityMatcher<FileItem17>[] validators)
            : base(exe, prob, validators) { }
    }
}
