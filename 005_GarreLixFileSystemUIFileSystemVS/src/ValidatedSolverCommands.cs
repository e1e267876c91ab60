/*
 * Wraps a Candidate handler, filter and optional matchers into its base command, and owns four
 * shared WPF routed commands.
 */
using System.Windows.Input;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public class ValidatedSolverCommands:CommandBase<Candidate>
	{
		/// <summary>
		/// Both constructors are private, so only this class can create instances.
		/// </summary>
		ValidatedSolverCommands(EntityHandler<Candidate> exe, EntityFilter<Candidate> prob):base(exe, prob){}

		ValidatedSolverCommands(EntityHandler<Candidate> exe, EntityFilter<Candidate> prob, EntityMatcher<Candidate>[] validators):base(exe, prob, validators){}

		/// <summary>
		/// Routed commands hold only a name and owner type, and running one routes to a matching
		/// CommandBinding in the element tree.
		/// </summary>
		public static readonly RoutedCommand
			RunCommand = new RoutedCommand("RunCommand", typeof(ValidatedSolverCommands)),
			CancelCommand = new RoutedCommand("CancelCommand", typeof(ValidatedSolverCommands)),
			ResetCommand = new RoutedCommand("ResetCommand", typeof(ValidatedSolverCommands)),
			SubmitCommand = new RoutedCommand("SubmitCommand", typeof(ValidatedSolverCommands));
	}
}
