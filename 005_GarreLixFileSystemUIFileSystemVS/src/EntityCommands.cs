/*
 * Defines the command type for FileItem3 items, which hands a handler, a filter and optionally an
 * array of matchers to CommandBase, and publishes nine routed commands owned by EntityCommands.
 * The commands are static fields, so every binding in the process shares the same nine instances.
 */
using System.Windows.Controls;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Xml.Serialization;


using GarreLix.FileSystem.UI.FileSystemVShellDB;
        
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public class EntityCommands : CommandBase<FileItem3>
	{
		/// <summary>
		/// Private, so only code inside this class can create instances; the casts name the base
		/// constructor's parameter types and leave the arguments as they are.
		/// </summary>
		private EntityCommands(
						EntityHandler<FileItem3> exe
					, EntityFilter<FileItem3> prob
							) : 
				base((EntityHandler<FileItem3>)exe,(EntityFilter<FileItem3>)prob)
		{}
		
		/// <summary>
		/// Same as above, with the matcher array passed on to the base as given.
		/// </summary>
		private EntityCommands(
						EntityHandler<FileItem3> exe
					, EntityFilter<FileItem3> prob
					, EntityMatcher<FileItem3>[] validators
							) : 
				base((EntityHandler<FileItem3>)exe,(EntityFilter<FileItem3>)prob,(EntityMatcher<FileItem3>[])validators)
		{}
	
		/// <summary>
		/// Static readonly, so WPF matches bindings to this exact instance; the text is the
		/// command's name and EntityCommands its owner type.
		/// </summary>
		public static readonly RoutedCommand CommandOne = 
			new RoutedCommand("CommandOne", typeof(EntityCommands));
		
		public static readonly RoutedCommand CommandTwo = 
			new RoutedCommand("CommandTwo", typeof(EntityCommands));
		
		public static readonly RoutedCommand CommandThree = 
			new RoutedCommand("CommandThree", typeof(EntityCommands));
		
		public static readonly RoutedCommand CommandFour = 
			new RoutedCommand("CommandFour", typeof(EntityCommands));
		
		public static readonly RoutedCommand CommandFive = 
			new RoutedCommand("CommandFive", typeof(EntityCommands));
		
		public static readonly RoutedCommand CommandSix = 
			new RoutedCommand("CommandSix", typeof(EntityCommands));
		
		public static readonly RoutedCommand CommandSeven = 
			new RoutedCommand("CommandSeven", typeof(EntityCommands));
		
		public static readonly RoutedCommand CommandEight = 
			new RoutedCommand("CommandEight", typeof(EntityCommands));
		
		public static readonly RoutedCommand CommandNine = 
			new RoutedCommand("CommandNine", typeof(EntityCommands));
	}
}
