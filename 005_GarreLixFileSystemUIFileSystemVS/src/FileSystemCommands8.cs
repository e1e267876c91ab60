/*
 * Declares six WPF routed commands as static fields owned by this class, and wraps a handler, a
 * filter and optional validators for ListEntry2 entries in a CommandBase.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public class FileSystemCommands8 : CommandBase<ListEntry2>
	{

		/// <summary>
		/// The constructors are private, so instances can only be created inside this class; this
		/// one passes the handler and filter to the base without validators.
		/// </summary>
		private FileSystemCommands8(
		EntityHandler<ListEntry2> exe, EntityFilter<ListEntry2> prob) :
			base(exe, prob)
		{
		}

		private FileSystemCommands8(
		EntityHandler<ListEntry2> exe, EntityFilter<ListEntry2> prob,
		EntityMatcher<ListEntry2>[] validators) :
			base(exe, prob, validators)
		{
		}

		/// <summary>
		/// Each RoutedCommand is created once, when the type is initialized, with this class as its
		/// owner type; the command holds no logic itself, so execution depends on command bindings
		/// found along the WPF element tree.
		/// </summary>
		public static readonly System.Windows.Input.RoutedCommand FirstCommand =
		new System.Windows.Input.RoutedCommand("_374765115", typeof(FileSystemCommands8));
		public static readonly System.Windows.Input.RoutedCommand SecondCommand =
		new System.Windows.Input.RoutedCommand("__110778824", typeof(FileSystemCommands8));
		public static readonly System.Windows.Input.RoutedCommand ThirdCommand =
		new System.Windows.Input.RoutedCommand("_1890143693", typeof(FileSystemCommands8));
		public static readonly System.Windows.Input.RoutedCommand FourthCommand =
		new System.Windows.Input.RoutedCommand("_830665501", typeof(FileSystemCommands8));
		public static readonly System.Windows.Input.RoutedCommand FifthCommand =
		new System.Windows.Input.RoutedCommand("__1968725038", typeof(FileSystemCommands8));
		public static readonly System.Windows.Input.RoutedCommand SixthCommand =
		new System.Windows.Input.RoutedCommand("__1910180928", typeof(FileSystemCommands8));
	}
}
