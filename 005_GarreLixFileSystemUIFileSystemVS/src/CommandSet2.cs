/*
 * Declares six WPF routed commands owned by CommandSet2, on a CommandBase subclass for FileEntry9
 * items whose constructors forward a handler, a filter and optional validators to the base class.
 */
using System.Windows.Input;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	public class CommandSet2 : CommandBase<FileEntry9> { 
		/// <summary>
		/// Private, so instances can only be created from inside this class.
		/// </summary>
		private CommandSet2(EntityHandler<FileEntry9> exe, EntityFilter<FileEntry9> prob)
			: base(exe, prob) {
		}
		/// <summary>
		/// Same as the two-argument constructor, but it also passes an array of matchers to the
		/// base.
		/// </summary>
		private CommandSet2(EntityHandler<FileEntry9> exe, EntityFilter<FileEntry9> prob, EntityMatcher<FileEntry9>[] validators)
			: base(exe, prob, validators) {
		}
		/// <summary>
		/// Static and readonly, so each command is one shared instance that command bindings and
		/// input gestures can refer to.
		/// </summary>
		public static readonly RoutedCommand PrimaryCommand = new RoutedCommand("PrimaryCommand", typeof(CommandSet2));
		public static readonly RoutedCommand SecondaryCommand = new RoutedCommand("SecondaryCommand", typeof(CommandSet2));
		public static readonly RoutedCommand TertiaryCommand = new RoutedCommand("TertiaryCommand", typeof(CommandSet2));
		public static readonly RoutedCommand QuaternaryCommand = new RoutedCommand("QuaternaryCommand", typeof(CommandSet2));
		public static readonly RoutedCommand QuinaryCommand = new RoutedCommand("QuinaryCommand", typeof(CommandSet2));
		public static readonly RoutedCommand SenaryCommand = new RoutedCommand("SenaryCommand", typeof(CommandSet2));
	}
}
