/*
 * Defines a command type over BookmarkArgs that passes its execute handler, filter and optional
 * matchers to CommandBase, and publishes thirteen WPF routed commands owned by this type for
 * bindings to target.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System.Windows.Input;

    public class ProblemEditor : CommandBase<BookmarkArgs>
    {
        /// <summary>
        /// Private, so instances can only be created from within this class; the handler and filter
        /// go straight to the base constructor.
        /// </summary>
        private ProblemEditor(EntityHandler<BookmarkArgs> exe, EntityFilter<BookmarkArgs> prob)
            : base(exe, prob)
        {
        }

        /// <summary>
        /// Same as the two-argument form but also forwards an array of matchers for the base to
        /// use.
        /// </summary>
        private ProblemEditor(EntityHandler<BookmarkArgs> exe, EntityFilter<BookmarkArgs> prob, EntityMatcher<BookmarkArgs>[] validators)
            : base(exe, prob, validators)
        {
        }

        /// <summary>
        /// Each command's name matches its field name and its owner type is ProblemEditor; being
        /// static readonly, one instance is shared by every binding.
        /// </summary>
        public static readonly RoutedCommand Command1 = new RoutedCommand("Command1", typeof(ProblemEditor));
        public static readonly RoutedCommand Command2 = new RoutedCommand("Command2", typeof(ProblemEditor));
        public static readonly RoutedCommand Command3 = new RoutedCommand("Command3", typeof(ProblemEditor));
        public static readonly RoutedCommand Command4 = new RoutedCommand("Command4", typeof(ProblemEditor));
        public static readonly RoutedCommand Command5 = new RoutedCommand("Command5", typeof(ProblemEditor));
        public static readonly RoutedCommand Command6 = new RoutedCommand("Command6", typeof(ProblemEditor));
        public static readonly RoutedCommand Command7 = new RoutedCommand("Command7", typeof(ProblemEditor));
        public static readonly RoutedCommand Command8 = new RoutedCommand("Command8", typeof(ProblemEditor));
        public static readonly RoutedCommand Command9 = new RoutedCommand("Command9", typeof(ProblemEditor));
        public static readonly RoutedCommand Command10 = new RoutedCommand("Command10", typeof(ProblemEditor));
        public static readonly RoutedCommand Command11 = new RoutedCommand("Command11", typeof(ProblemEditor));
        public static readonly RoutedCommand Command12 = new RoutedCommand("Command12", typeof(ProblemEditor));
        /// <summary>
        /// Adding a further command means a new field with its own matching name string.
        /// </summary>
        public static readonly RoutedCommand Command13 = new RoutedCommand("Command13", typeof(ProblemEditor));
    }
}
