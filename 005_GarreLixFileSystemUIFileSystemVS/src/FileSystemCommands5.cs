/*
 * Declares twenty-eight WPF routed commands as static fields on a command class built over
 * FileSystemViewModel, together with private constructors that forward a handler, a filter and
 * optional validators to CommandBase. The commands carry no execution logic of their own: WPF
 * routes each one through the element tree to whatever CommandBinding registers it, so the
 * behaviour lives in those bindings. The static fields are created once, when the type is first
 * initialized, and the same instances are shared by every element that references them.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Windows.Input;
using GarreLix.FileSystem.Data.FileSystemVShellDB;



namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
#region __RoutedEventCommands
	/// <summary>
	/// Derives from CommandBase typed to FileSystemViewModel. The static command fields below need
	/// no instance, so they can be used even though both constructors are private and only code
	/// inside this class can create an instance.
	/// </summary>
	public class FileSystemCommands5 : CommandBase<FileSystemViewModel>
	{
		/// <summary>
		/// Forwards the execute handler and the entity filter to the base with no validators; the
		/// parameter named Data is the filter, not a data object.
		/// </summary>
		private FileSystemCommands5(EntityHandler<FileSystemViewModel> exe, EntityFilter<FileSystemViewModel> Data) : base(exe, Data)
		{
		}
		/// <summary>
		/// Same as the two-argument constructor, but also passes the array of matchers on to the
		/// base as its validators.
		/// </summary>
		private FileSystemCommands5(EntityHandler<FileSystemViewModel> exe, EntityFilter<FileSystemViewModel> Data, EntityMatcher<FileSystemViewModel>[] validators)
			: base(exe, Data, validators)
		{
		}
		/// <summary>
		/// Each RoutedCommand gets a name string identical to its field name and this class as its
		/// owner type. Renaming a field without renaming its string would leave the Name property
		/// reporting the old identifier. Because these fields are readonly statics, they cannot be
		/// reassigned at runtime, so any input gestures or bindings attach to these exact
		/// instances.
		/// </summary>
		public static readonly RoutedCommand FileSystemCommand01 = new System.Windows.Input.RoutedCommand("FileSystemCommand01", typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemCommands5));
		public static readonly RoutedCommand FileSystemCommand02 = new System.Windows.Input.RoutedCommand("FileSystemCommand02", typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemCommands5));
		public static readonly RoutedCommand FileSystemCommand03 = new System.Windows.Input.RoutedCommand("FileSystemCommand03", typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemCommands5));
		public static readonly RoutedCommand FileSystemCommand04 = new System.Windows.Input.RoutedCommand("FileSystemCommand04", typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemCommands5));
		public static readonly RoutedCommand FileSystemCommand05 = new System.Windows.Input.RoutedCommand("FileSystemCommand05", typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemCommands5));
		public static readonly RoutedCommand FileSystemCommand06 = new System.Windows.Input.RoutedCommand("FileSystemCommand06", typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemCommands5));
		public static readonly RoutedCommand FileSystemCommand07 = new System.Windows.Input.RoutedCommand("FileSystemCommand07", typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemCommands5));
		/// <summary>
		/// Last of the numbered series; a command added after it should follow the same pattern,
		/// with a matching name string and this class as owner type, to stay consistent with the
		/// rest of the series.
		/// </summary>
		public static readonly RoutedCommand FileSystemCommand08 = new System.Windows.Input.RoutedCommand("FileSystemCommand08", typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemCommands5));
		public static readonly RoutedCommand FileSystemCommand09 = new System.Windows.Input.RoutedCommand("FileSystemCommand09", typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemCommands5));
		public static readonly RoutedCommand FileSystemCommand10 = new System.Windows.Input.RoutedCommand("FileSystemCommand10", typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemCommands5));
		public static readonly RoutedCommand FileSystemCommand11 = new System.Windows.Input.RoutedCommand("FileSystemCommand11", typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemCommands5));
		public static readonly RoutedCommand FileSystemCommand12 = new System.Windows.Input.RoutedCommand("FileSystemCommand12", typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemCommands5));
		public static readonly RoutedCommand FileSystemCommand13 = new System.Windows.Input.RoutedCommand("FileSystemCommand13", typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemCommands5));
		public static readonly RoutedCommand FileSystemCommand14 = new System.Windows.Input.RoutedCommand("FileSystemCommand14", typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemCommands5));
		public static readonly RoutedCommand FileSystemCommand15 = new System.Windows.Input.RoutedCommand("FileSystemCommand15", typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemCommands5));
		public static readonly RoutedCommand FileSystemCommand16 = new System.Windows.Input.RoutedCommand("FileSystemCommand16", typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemCommands5));
		public static readonly RoutedCommand FileSystemCommand17 = new System.Windows.Input.RoutedCommand("FileSystemCommand17", typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemCommands5));
		public static readonly RoutedCommand FileSystemCommand18 = new System.Windows.Input.RoutedCommand("FileSystemCommand18", typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemCommands5));
		public static readonly RoutedCommand FileSystemCommand19 = new System.Windows.Input.RoutedCommand("FileSystemCommand19", typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemCommands5));
		public static readonly RoutedCommand FileSystemCommand20 = new System.Windows.Input.RoutedCommand("FileSystemCommand20", typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemCommands5));
		public static readonly RoutedCommand FileSystemCommand21 = new System.Windows.Input.RoutedCommand("FileSystemCommand21", typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemCommands5));
		public static readonly RoutedCommand FileSystemCommand22 = new System.Windows.Input.RoutedCommand("FileSystemCommand22", typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemCommands5));
		public static readonly RoutedCommand FileSystemCommand23 = new System.Windows.Input.RoutedCommand("FileSystemCommand23", typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemCommands5));
		public static readonly RoutedCommand FileSystemCommand24 = new System.Windows.Input.RoutedCommand("FileSystemCommand24", typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemCommands5));
		public static readonly RoutedCommand FileSystemCommand25 = new System.Windows.Input.RoutedCommand("FileSystemCommand25", typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemCommands5));
		public static readonly RoutedCommand FileSystemCommand26 = new System.Windows.Input.RoutedCommand("FileSystemCommand26", typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemCommands5));
		public static readonly RoutedCommand FileSystemCommand27 = new System.Windows.Input.RoutedCommand("FileSystemCommand27", typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemCommands5));
		public static readonly RoutedCommand FileSystemCommand28 = new System.Windows.Input.RoutedCommand("FileSystemCommand28", typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemCommands5));
	}
#endregion __RoutedEventCommands
}
