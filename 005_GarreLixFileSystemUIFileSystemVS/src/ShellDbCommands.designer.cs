using GarreLix.FileSystem.UI.FileSystemVShellDB;
using System.Data.Linq;
using System.Windows.Input;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB{
	public class ShellDbCommands : CommandBase<AttachmentLink>  {
		private ShellDbCommands(EntityHandler<AttachmentLink> w, EntityFilter<AttachmentLink> p) : base (w,p) {}
		private ShellDbCommands(EntityHandler<AttachmentLink> w, EntityFilter<AttachmentLink> p, EntityMatcher<AttachmentLink>[] validators) : base (w,p,validators) {}
		public static readonly RoutedCommand PrimaryCommand = new RoutedCommand( "_374765115", typeof(ShellDbCommands));
		public static readonly RoutedCommand SecondaryCommand = new RoutedCommand( "__110778824", typeof(ShellDbCommands));
		public static readonly RoutedCommand TertiaryCommand = new RoutedCommand( "__10350496", typeof(ShellDbCommands));
		public static readonly RoutedCommand QuaternaryCommand = new RoutedCommand( "__1078562587", typeof(ShellDbCommands));
		public static readonly RoutedCommand QuinaryCommand = new RoutedCommand( "_949238362", typeof(ShellDbCommands));
		public static readonly RoutedCommand SenaryCommand = new RoutedCommand( "_1182971667", typeof(ShellDbCommands));
	}
}
