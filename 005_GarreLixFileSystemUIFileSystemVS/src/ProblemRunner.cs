/*
 * Passes an Item2 handler, filter and optional matchers to CommandBase, and exposes two static
 * routed commands owned by ProblemRunner.
 */
using System.Linq.Expressions;
using System.Windows.Input;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    public class ProblemRunner : CommandBase<Item2> {
        /// <summary>
        /// Both constructors are private, so only code inside this class can create instances.
        /// </summary>
        private ProblemRunner(EntityHandler<Item2> exe, EntityFilter<Item2> prob)
        : base(exe, prob) {
        }
        private ProblemRunner(EntityHandler<Item2> exe, EntityFilter<Item2> prob, EntityMatcher<Item2>[] validators)
        : base(exe, prob, validators) {
        }

        /// <summary>
        /// Static fields are created once and shared by every user of the command.
        /// </summary>
        public static readonly RoutedCommand RunCommand = new RoutedCommand("RunCommand", typeof(ProblemRunner));
        public static readonly RoutedCommand CancelCommand = new RoutedCommand("CancelCommand", typeof(ProblemRunner));
    }
}
