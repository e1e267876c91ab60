/*
 * Declares the routed commands owned by ShellCommands13 and the constructors that hand command
 * logic to CommandBase for FileSystemDataSource targets. The commands are created once, as static
 * fields, when the type is initialized. Each carries a name equal to its field name and this class
 * as its owner type. As routed commands they hold no handlers themselves: executing one raises
 * routed events that a CommandBinding in the element tree must handle.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Windows.Input;
using System.Windows.Threading;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{ 
	/// <summary>
	/// Both constructors are private, so only code inside this class can create instances. Each
	/// instance is built from a handler, a filter and, optionally, an array of EntityMatcher
	/// validators, all passed straight to the base.
	/// </summary>
	public class ShellCommands13 : CommandBase<FileSystemDataSource>
	{
		
		/// <summary>
		/// This two-argument form is for commands with no validators, and it passes both arguments
		/// to CommandBase unchanged.
		/// </summary>
		private ShellCommands13(EntityHandler<FileSystemDataSource> exe, EntityFilter<FileSystemDataSource> prob) 
			: base (exe, prob)
		{
		}
		
		/// <summary>
		/// This form is the same as the one above plus a validators array, which is forwarded as is
		/// to the matching base constructor.
		/// </summary>
		private ShellCommands13(EntityHandler<FileSystemDataSource> exe, EntityFilter<FileSystemDataSource> prob, EntityMatcher<FileSystemDataSource>[] validators) 
			: base (exe, prob, validators)
		{
		}
		
		/// <summary>
		/// All 26 commands follow one pattern: the name string matches the field, and the owner
		/// type is this class. Keep the string in step when renaming a field, and add a new command
		/// as another field in the same form.
		/// </summary>
		public static readonly RoutedCommand ShellCommand01 = new RoutedCommand("ShellCommand01", typeof(ShellCommands13));
		public static readonly RoutedCommand ShellCommand02 = new RoutedCommand("ShellCommand02", typeof(ShellCommands13));
		public static readonly RoutedCommand ShellCommand03 = new RoutedCommand("ShellCommand03", typeof(ShellCommands13));
		public static readonly RoutedCommand ShellCommand04 = new RoutedCommand("ShellCommand04", typeof(ShellCommands13));
		public static readonly RoutedCommand ShellCommand05 = new RoutedCommand("ShellCommand05", typeof(ShellCommands13));
		public static readonly RoutedCommand ShellCommand06 = new RoutedCommand("ShellCommand06", typeof(ShellCommands13));
		public static readonly RoutedCommand ShellCommand07 = new RoutedCommand("ShellCommand07", typeof(ShellCommands13));
		public static readonly RoutedCommand ShellCommand08 = new RoutedCommand("ShellCommand08", typeof(ShellCommands13));
		public static readonly RoutedCommand ShellCommand09 = new RoutedCommand("ShellCommand09", typeof(ShellCommands13));
		public static readonly RoutedCommand ShellCommand10 = new RoutedCommand("ShellCommand10", typeof(ShellCommands13));
		public static readonly RoutedCommand ShellCommand11 = new RoutedCommand("ShellCommand11", typeof(ShellCommands13));
		public static readonly RoutedCommand ShellCommand12 = new RoutedCommand("ShellCommand12", typeof(ShellCommands13));
		public static readonly RoutedCommand ShellCommand13 = new RoutedCommand("ShellCommand13", typeof(ShellCommands13));
		public static readonly RoutedCommand ShellCommand14 = new RoutedCommand("ShellCommand14", typeof(ShellCommands13));
		public static readonly RoutedCommand ShellCommand15 = new RoutedCommand("ShellCommand15", typeof(ShellCommands13));
		public static readonly RoutedCommand ShellCommand16 = new RoutedCommand("ShellCommand16", typeof(ShellCommands13));
		public static readonly RoutedCommand ShellCommand17 = new RoutedCommand("ShellCommand17", typeof(ShellCommands13));
		public static readonly RoutedCommand ShellCommand18 = new RoutedCommand("ShellCommand18", typeof(ShellCommands13));
		public static readonly RoutedCommand ShellCommand19 = new RoutedCommand("ShellCommand19", typeof(ShellCommands13));
		public static readonly RoutedCommand ShellCommand20 = new RoutedCommand("ShellCommand20", typeof(ShellCommands13));
		public static readonly RoutedCommand ShellCommand21 = new RoutedCommand("ShellCommand21", typeof(ShellCommands13));
		public static readonly RoutedCommand ShellCommand22 = new RoutedCommand("ShellCommand22", typeof(ShellCommands13));
		public static readonly RoutedCommand ShellCommand23 = new RoutedCommand("ShellCommand23", typeof(ShellCommands13));
		public static readonly RoutedCommand ShellCommand24 = new RoutedCommand("ShellCommand24", typeof(ShellCommands13));
		public static readonly RoutedCommand ShellCommand25 = new RoutedCommand("ShellCommand25", typeof(ShellCommands13));
		public static readonly RoutedCommand ShellCommand26 = new RoutedCommand("ShellCommand26", typeof(ShellCommands13));
	}
}
