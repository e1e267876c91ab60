/*
 * Declares four routed commands owned by ShellCommands11, on top of a CommandBase<ItemRecord> that
 * takes a handler, a filter and optional matchers. Both constructors are private, so instances can
 * only be made from inside this class.
 */
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public class ShellCommands11 : CommandBase<ItemRecord>
	{
		#region Constructor
		private ShellCommands11(EntityHandler<ItemRecord> exe, EntityFilter<ItemRecord> prob)
			: base(exe, prob)
		{
		} 
		private ShellCommands11(EntityHandler<ItemRecord> exe, EntityFilter<ItemRecord> prob, EntityMatcher<ItemRecord>[] validators)
			: base(exe, prob, validators)
		{
		} 
		#endregion Constructor
		
		#region Static CommandsRoutedCommands
		/// <summary>
		/// Each command's name and owner type identify it to WPF command routing, so bindings
		/// elsewhere can refer to these static instances.
		/// </summary>
		public static readonly RoutedCommand PrimaryCommand = new RoutedCommand("PrimaryCommand", typeof(ShellCommands11));
		public static readonly RoutedCommand SecondaryCommand = new RoutedCommand("SecondaryCommand", typeof(ShellCommands11)); 
		public static readonly RoutedCommand TertiaryCommand = new RoutedCommand("TertiaryCommand", typeof(ShellCommands11));
		public static readonly RoutedCommand QuaternaryCommand = new RoutedCommand("QuaternaryCommand", typeof(ShellCommands11));
		#endregion Static CommandsRoutedCommands
	} 
}
