/*
 * Declares a command type over FileItem16 entities. Its private constructors pass a handler, a
 * filter and optionally a matcher array straight to CommandBase. It also exposes seven static
 * routed commands that WPF elements can bind to by field.
 */
using System.Data.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class RunnerCommands : CommandBase<FileItem16>
    {
        private RunnerCommands(EntityHandler<FileItem16> exe, EntityFilter<FileItem16> prob)
            : base(exe, prob)
        {
        }
        /// <summary>
        /// Forwards the matcher array to the base, unchanged, along with the handler and filter.
        /// </summary>
        private RunnerCommands(EntityHandler<FileItem16> exe, EntityFilter<FileItem16> prob, EntityMatcher<FileItem16>[] validators)
            : base(exe, prob, validators)
        {
        }
        #region Routed Commands
        /// <summary>
        /// Each command uses its field name as its name and RunnerCommands as its owner type, so
        /// handlers are attached through CommandBindings against these shared static instances.
        /// </summary>
        public static readonly RoutedCommand ExecuteCommand = new RoutedCommand("ExecuteCommand", typeof(RunnerCommands));
        public static readonly RoutedCommand ValidateCommand = new RoutedCommand("ValidateCommand", typeof(RunnerCommands));
        public static readonly RoutedCommand ResetCommand = new RoutedCommand("ResetCommand", typeof(RunnerCommands));
        public static readonly RoutedCommand ApplyCommand = new RoutedCommand("ApplyCommand", typeof(RunnerCommands));
        public static readonly RoutedCommand CancelCommand = new RoutedCommand("CancelCommand", typeof(RunnerCommands));
        public static readonly RoutedCommand CloseCommand = new RoutedCommand("CloseCommand", typeof(RunnerCommands));
        public static readonly RoutedCommand HelpCommand = new RoutedCommand("HelpCommand", typeof(RunnerCommands));
        #endregion
    }
}
