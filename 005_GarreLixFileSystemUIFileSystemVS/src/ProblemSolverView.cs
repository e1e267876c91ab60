/*
 * Handles commands over file change records by passing a handler, a filter and optional matchers
 * to the base class, and publishes three WPF routed commands owned by this type.
 */
using GarreLix.FileSystem.UI.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    using Data = GarreLix.FileSystem.UI.FileSystemVShellDB.FileChangeRecord;

    public class ProblemSolverView : CommandBase<Data> {
       /// <summary>
       /// Both constructors are private, so only code inside this class can create instances.
       /// </summary>
       private ProblemSolverView(EntityHandler<Data> exe, EntityFilter<Data> prob)
            : base(exe, prob) {
        }

        private ProblemSolverView(EntityHandler<Data> exe, EntityFilter<Data> prob, EntityMatcher<Data>[] validators)
            : base(exe, prob, validators) {
        }

        /// <summary>
        /// Static and readonly, so every binding that references this field shares one command
        /// object whose owner is this class.
        /// </summary>
        public static readonly System.Windows.Input.RoutedCommand SolveCommand = new System.Windows.Input.RoutedCommand("_374765115", typeof(ProblemSolverView));

        public static readonly System.Windows.Input.RoutedCommand CancelCommand = new System.Windows.Input.RoutedCommand("__110778824", typeof(ProblemSolverView));

        public static readonly System.Windows.Input.RoutedCommand ResetCommand = new System.Windows.Input.RoutedCommand("__688696283", typeof(ProblemSolverView));
    }
}
