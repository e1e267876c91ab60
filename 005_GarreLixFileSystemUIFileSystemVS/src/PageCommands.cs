/*
 * Declares two WPF routed commands, PrimaryCommand and SecondaryCommand, with PageCommands as
 * owner type; both constructors are private and pass their handler, filter and optional validators
 * to CommandBase.
 */
using System.Windows.Input;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public class PageCommands : CommandBase<RemoteItem>
	{
		private PageCommands(EntityHandler<RemoteItem> exe, EntityFilter<RemoteItem> prob) : base(exe, prob) { }
		private PageCommands(EntityHandler<RemoteItem> exe, EntityFilter<RemoteItem> prob, EntityMatcher<RemoteItem>[] validators) : base(exe, prob, validators) { }
		public static readonly RoutedCommand PrimaryCommand = new RoutedCommand("PrimaryCommand", typeof(PageCommands));
		public static readonly RoutedCommand SecondaryCommand = new RoutedCommand("SecondaryCommand", typeof(PageCommands));
	}
}
