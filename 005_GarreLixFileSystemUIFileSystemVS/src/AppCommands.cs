/*
 * Defines two routed WPF commands, RunCommand and CancelCommand, owned by the AppCommands type;
 * its private constructors only pass a handler, a filter and optional validators to CommandBase.
 */
using System.Windows.Input;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	public class AppCommands : CommandBase<ActionArg> {
		private AppCommands(EntityHandler<ActionArg> exe, EntityFilter<ActionArg> prob) : base(exe, prob) {}
		private AppCommands(EntityHandler<ActionArg> exe, EntityFilter<ActionArg> prob, EntityMatcher<ActionArg>[] validators) : base(exe, prob, validators) {}

		public static readonly RoutedCommand RunCommand = new RoutedCommand("RunCommand", typeof(AppCommands));
		public static readonly RoutedCommand CancelCommand = new RoutedCommand("CancelCommand", typeof(AppCommands));
	}

}
