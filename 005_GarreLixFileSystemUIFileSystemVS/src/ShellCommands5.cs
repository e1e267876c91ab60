/*
 * Declares seven routed commands owned by ShellCommands5, a CommandBase over ListingItem. Its two
 * private constructors pass an EntityHandler, an EntityFilter and, optionally, an array of
 * EntityMatcher values straight to the base class. Because both constructors are private,
 * instances can only be built from inside this class.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Windows.Controls;
using System.Windows.Media.Effects;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public class ShellCommands5 : CommandBase<ListingItem>
	{
		
		/// <summary>
		/// Each command is a static singleton keyed by its name and owner type, so every binding
		/// refers to the same instance.
		/// </summary>
		public	 static readonly RoutedCommand SaveCommand = new RoutedCommand( "SaveCommand", typeof(ShellCommands5));
		public	 static readonly RoutedCommand RefreshCommand = new RoutedCommand( "RefreshCommand", typeof(ShellCommands5));
		public	 static readonly RoutedCommand DeleteCommand = new RoutedCommand( "DeleteCommand", typeof(ShellCommands5));
		public	 static readonly RoutedCommand ExportCommand = new RoutedCommand( "ExportCommand", typeof(ShellCommands5));
		public	 static readonly RoutedCommand PrintCommand = new RoutedCommand( "PrintCommand", typeof(ShellCommands5));
		public	 static readonly RoutedCommand CopyCommand = new RoutedCommand( "CopyCommand", typeof(ShellCommands5));
		public	 static readonly RoutedCommand RenameCommand = new RoutedCommand( "RenameCommand", typeof(ShellCommands5));
				
		private ShellCommands5(EntityHandler<ListingItem> exe, EntityFilter<ListingItem> prob) : base(exe, prob)
		{
					
		}
		private ShellCommands5(EntityHandler<ListingItem> exe, EntityFilter<ListingItem> prob, EntityMatcher<ListingItem>[] validators) : base(exe, prob, validators)
		{
					
		}
	}
}
