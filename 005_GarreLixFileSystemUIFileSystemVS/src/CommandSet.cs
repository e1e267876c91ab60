/*
 * Declares two routed commands owned by the CommandSet type, plus a TempItem command class whose
 * private constructors only pass a handler, a filter and optional matcher array to CommandBase.
 */
using System.Windows.Input;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public class CommandSet : CommandBase<TempItem>
	{
		public static readonly RoutedCommand PrimaryCommand =
			new RoutedCommand("PrimaryCommand", typeof(CommandSet));
		public static readonly RoutedCommand SecondaryCommand =
			new RoutedCommand("SecondaryCommand", typeof(CommandSet));

		CommandSet(EntityHandler<TempItem> exe, EntityFilter<TempItem> prob) : base(exe, prob)
		{

		}
		CommandSet(EntityHandler<TempItem> exe, EntityFilter<TempItem> prob, EntityMatcher<TempItem>[] validators) : base(exe, prob, validators)
		{

		}
	}
}
