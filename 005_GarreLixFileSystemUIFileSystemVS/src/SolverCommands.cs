/*
 * Declares a set of WPF routed commands for FileItem7 entities as static fields, plus a command
 * class that hands a handler, a filter and optionally an array of matchers to its
 * CommandBase<FileItem7> base. The static commands belong to the type rather than to any instance.
 * WPF raises them up the element tree, where command bindings decide what runs.
 */
using System.Windows;
using System.Windows.Input;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public class SolverCommands: CommandBase<FileItem7>
	{
        // ------------------------------------------------ Command declarations
        public static readonly RoutedCommand RunCommand      = new RoutedCommand("RunCommand",      typeof(SolverCommands));
        /// <summary>
        /// Each command is named after its field and owned by SolverCommands; a new command should
        /// follow the same field-and-name pattern.
        /// </summary>
        public static readonly RoutedCommand CancelCommand   = new RoutedCommand("CancelCommand",   typeof(SolverCommands));
        public static readonly RoutedCommand ValidateCommand = new RoutedCommand("ValidateCommand", typeof(SolverCommands));
        public static readonly RoutedCommand ResetCommand    = new RoutedCommand("ResetCommand",    typeof(SolverCommands));
        public static readonly RoutedCommand ImportCommand   = new RoutedCommand("ImportCommand",   typeof(SolverCommands));
        public static readonly RoutedCommand ExportCommand   = new RoutedCommand("ExportCommand",   typeof(SolverCommands));
        public static readonly RoutedCommand RefreshCommand  = new RoutedCommand("RefreshCommand",  typeof(SolverCommands));
        public static readonly RoutedCommand CloseCommand    = new RoutedCommand("CloseCommand",    typeof(SolverCommands));
        public static readonly RoutedCommand HelpCommand     = new RoutedCommand("HelpCommand",     typeof(SolverCommands));
        /// <summary>
        /// Being private, only code inside this class can create instances; it forwards the handler
        /// and filter unchanged to the base constructor.
        /// </summary>
        private SolverCommands(EntityHandler<FileItem7> exe,
                               EntityFilter<FileItem7> prov) : base(exe, prov) {}
        /// <summary>
        /// Same as the two-argument constructor, but it also passes the matcher array to the base
        /// overload that accepts one.
        /// </summary>
        private SolverCommands(EntityHandler<FileItem7> exe,
                               EntityFilter<FileItem7> prov,
                               EntityMatcher<FileItem7>[] validators): base(exe, prov, validators)
        {
        } // private constructor
	} // public class SolverCommands
} // namespace GarreLix.FileSystem.UI.FileSystemVShellDB
