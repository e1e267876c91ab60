/*
 * Declares five routed commands that all name ShellCommand as their owner type, plus a command
 * type over FileEntry4 that passes a handler, a filter and an optional matcher array to
 * CommandBase. Both constructors are private, so instances are built only from inside this class.
 */
using System.Windows.Input;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class ShellCommand : CommandBase<FileEntry4>
    {
        /// <summary>
        /// Each command has its own name string. None of them gets input gestures here, so any key
        /// binding has to be attached where the commands are used.
        /// </summary>
        public static readonly RoutedCommand PrimaryCommand = new RoutedCommand("PrimaryCommand", typeof(ShellCommand));
        public static readonly RoutedCommand SecondaryCommand = new RoutedCommand("SecondaryCommand", typeof(ShellCommand));
        public static readonly RoutedCommand TertiaryCommand = new RoutedCommand("TertiaryCommand", typeof(ShellCommand));
        public static readonly RoutedCommand QuaternaryCommand = new RoutedCommand("QuaternaryCommand", typeof(ShellCommand));
        public static readonly RoutedCommand QuinaryCommand = new RoutedCommand("QuinaryCommand", typeof(ShellCommand));
        
        private ShellCommand(EntityHandler<FileEntry4> exe, EntityFilter<FileEntry4> prob) : base(exe, prob) { }
        private ShellCommand(EntityHandler<FileEntry4> exe, EntityFilter<FileEntry4> prob, EntityMatcher<FileEntry4>[] validators) : base(exe, prob, validators) { }
    }
}
