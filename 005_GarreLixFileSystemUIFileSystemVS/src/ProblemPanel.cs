/*
 * Declares five WPF routed commands owned by ProblemPanel, a command type over file entry view
 * models whose constructors pass a handler, a filter and optionally matchers to CommandBase.
 */
using System.Windows.Input;
using GarreLix.FileSystem.UI;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class ProblemPanel : CommandBase<FileEntryViewModel>
    {
        /// <summary>
        /// Being private, this can only be called from inside this class.
        /// </summary>
        private ProblemPanel(EntityHandler<FileEntryViewModel> exe, EntityFilter<FileEntryViewModel> execute_when_changed) : base(exe, execute_when_changed) { }

        /// <summary>
        /// Adds an array of matchers for the base.
        /// </summary>
        private ProblemPanel(EntityHandler<FileEntryViewModel> exe, EntityFilter<FileEntryViewModel> execute_when_changed, EntityMatcher<FileEntryViewModel>[] validators) : base(exe, execute_when_changed, validators) { }

        /// <summary>
        /// The five commands differ only in their names, each registered with ProblemPanel as owner
        /// type.
        /// </summary>
        public static readonly RoutedCommand PrimaryCommand = new RoutedCommand("PrimaryCommand", typeof(ProblemPanel));
        public static readonly RoutedCommand SecondaryCommand = new RoutedCommand("SecondaryCommand", typeof(ProblemPanel));
        public static readonly RoutedCommand TertiaryCommand = new RoutedCommand("TertiaryCommand", typeof(ProblemPanel));
        public static readonly RoutedCommand QuaternaryCommand = new RoutedCommand("QuaternaryCommand", typeof(ProblemPanel));
        public static readonly RoutedCommand QuinaryCommand = new RoutedCommand("QuinaryCommand", typeof(ProblemPanel));

    }
}
