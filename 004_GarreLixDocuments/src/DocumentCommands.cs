/*
 * Declares five routed commands for the documents code, each created once as a static read-only
 * instance when the class is first used. They carry no handlers of their own, so what they do and
 * when they are enabled comes from command bindings elsewhere in the element tree.
 */
using System.Windows.Input;

namespace GarreLix.Documents {
	public static class DocumentCommands {
		public static readonly RoutedCommand CommandOne = new RoutedCommand(
			"CommandOne", typeof (global::GarreLix.Documents.DocumentCommands));

		public static readonly RoutedCommand CommandTwo = new RoutedCommand(
			"CommandTwo", typeof (global::GarreLix.Documents.DocumentCommands));

		public static readonly RoutedCommand CommandThree = new RoutedCommand(
			"CommandThree", typeof (global::GarreLix.Documents.DocumentCommands));

		public static readonly RoutedCommand CommandFour = new RoutedCommand(
			"CommandFour", typeof (global::GarreLix.Documents.DocumentCommands));

		public static readonly RoutedCommand CommandFive = new RoutedCommand(
			"CommandFive", typeof (global::GarreLix.Documents.DocumentCommands));
	}
}
