/*
 * Declares twelve WPF routed commands as static fields of ShellCommands19, a CommandBase class
 * over FolderUpdate. The commands carry no handlers of their own; to run one, a CommandBinding
 * must use the same static instance, because WPF matches bindings to commands by object identity.
 * Both constructors are private, so only code inside this class can create instances, and they
 * just forward their arguments to the base.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	
	/// <summary>
	/// Represents commands within the entire application. 
	/// </summary>
	public class ShellCommands19: CommandBase<FolderUpdate>
	{
		#region contructors
		
		/// <summary>
		/// Passes the handler and filter straight to CommandBase and supplies no validators.
		/// </summary>
		private ShellCommands19(EntityHandler<FolderUpdate> exe, EntityFilter<FolderUpdate> prob) :
		base(exe, prob)
		{
		}
		
		/// <summary>
		/// Works like the two-argument form but also hands the validator array to the base, which
		/// decides how a null or empty array is treated.
		/// </summary>
		private ShellCommands19(EntityHandler<FolderUpdate> exe, EntityFilter<FolderUpdate> prob, EntityMatcher<FolderUpdate>[] validators) :
		base(exe, prob, validators)
		{
		}
		
		#endregion contructors
		
		#region command definitions
		
		/// <summary>
		/// Each command is created once, when the type is initialized, and is identified by its
		/// name string and this owner type. Because the field is static readonly, every input
		/// binding and command binding refers to the same instance.
		/// </summary>
		public static readonly System.Windows.Input.RoutedCommand CommandOne = 
			new System.Windows.Input.RoutedCommand("CommandOne", typeof(ShellCommands19));
		
		public static readonly System.Windows.Input.RoutedCommand CommandTwo = 
			new System.Windows.Input.RoutedCommand("CommandTwo", typeof(ShellCommands19));
		
		public static readonly System.Windows.Input.RoutedCommand CommandThree = 
			new System.Windows.Input.RoutedCommand("CommandThree", typeof(ShellCommands19));
		
		public static readonly System.Windows.Input.RoutedCommand CommandFour = 
			new System.Windows.Input.RoutedCommand("CommandFour", typeof(ShellCommands19));
		
		public static readonly System.Windows.Input.RoutedCommand CommandFive = 
			new System.Windows.Input.RoutedCommand("CommandFive", typeof(ShellCommands19));
		
		public static readonly System.Windows.Input.RoutedCommand CommandSix = 
			new System.Windows.Input.RoutedCommand("CommandSix", typeof(ShellCommands19));
		
		public static readonly System.Windows.Input.RoutedCommand CommandSeven = 
			new System.Windows.Input.RoutedCommand("CommandSeven", typeof(ShellCommands19));
		
		public static readonly System.Windows.Input.RoutedCommand CommandEight = 
			new System.Windows.Input.RoutedCommand("CommandEight", typeof(ShellCommands19));
		
		public static readonly System.Windows.Input.RoutedCommand CommandNine = 
			new System.Windows.Input.RoutedCommand("CommandNine", typeof(ShellCommands19));
		
		public static readonly System.Windows.Input.RoutedCommand CommandTen = 
			new System.Windows.Input.RoutedCommand("CommandTen", typeof(ShellCommands19));
		
		public static readonly System.Windows.Input.RoutedCommand CommandEleven = 
			new System.Windows.Input.RoutedCommand("CommandEleven", typeof(ShellCommands19));
		
		/// <summary>
		/// This is the last of the twelve commands, and a new command would follow the same pattern
		/// of a name string with this class as its owner type.
		/// </summary>
		public static readonly System.Windows.Input.RoutedCommand CommandTwelve = 
			new System.Windows.Input.RoutedCommand("CommandTwelve", typeof(ShellCommands19));
		
		#endregion command definitions
	}
}
