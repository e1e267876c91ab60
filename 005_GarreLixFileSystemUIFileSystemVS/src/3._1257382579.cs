/*
 * Declares six static WPF routed commands owned by ProblemSolver, a CommandBase over FileItem10
 * whose private constructors pass an entity handler, a filter and, optionally, matchers to the
 * base class.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class ProblemSolver : CommandBase<FileItem10>
    {
        private ProblemSolver(EntityHandler<FileItem10> exe, EntityFilter<FileItem10> prob) 
            : base(exe, prob)
        {
        }
        /// <summary>
        /// Same as the two-argument form, but also passes an array of matchers to the base
        /// constructor.
        /// </summary>
        private ProblemSolver(EntityHandler<FileItem10> exe, EntityFilter<FileItem10> prob, EntityMatcher<FileItem10>[] validators) 
            : base(exe, prob,validators)
        {
        }

        /// <summary>
        /// A RoutedCommand has no handler of its own: its name and owner type identify it, and WPF
        /// runs it through command bindings found along the element tree.
        /// </summary>
        public static readonly System.Windows.Input.RoutedCommand PrimaryCommand = new System.Windows.Input.RoutedCommand("PrimaryCommand", typeof(ProblemSolver));

        public static readonly System.Windows.Input.RoutedCommand SecondaryCommand = new System.Windows.Input.RoutedCommand("SecondaryCommand", typeof(ProblemSolver));

        public static readonly System.Windows.Input.RoutedCommand TertiaryCommand = new System.Windows.Input.RoutedCommand("TertiaryCommand", typeof(ProblemSolver));

        public static readonly System.Windows.Input.RoutedCommand QuaternaryCommand = new System.Windows.Input.RoutedCommand("QuaternaryCommand", typeof(ProblemSolver));

        public static readonly System.Windows.Input.RoutedCommand QuinaryCommand = new System.Windows.Input.RoutedCommand("QuinaryCommand", typeof(ProblemSolver));

        public static readonly System.Windows.Input.RoutedCommand SenaryCommand = new System.Windows.Input.RoutedCommand("SenaryCommand", typeof(ProblemSolver));
    }
}
