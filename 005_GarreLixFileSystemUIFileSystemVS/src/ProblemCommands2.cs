#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public class ProblemCommands2 : CommandBase<LinkNode>
	{
		/// <summary>
		/// Private, so instances can only be built inside this class; this overload gives the base
		/// no matchers.
		/// </summary>
		private ProblemCommands2(EntityHandler<LinkNode> exe, EntityFilter<LinkNode> prob) : 
				base(exe, prob)
		{
		}
		private ProblemCommands2(EntityHandler<LinkNode> exe, EntityFilter<LinkNode> prob, EntityMatcher<LinkNode>[] validators) : 
				base(exe, prob, validators)
		{
		}
		/// <summary>
		/// Each command is one static instance named after its field, with this class as owner, so
		/// bindings must use these exact fields.
		/// </summary>
		public static readonly System.Windows.Input.RoutedCommand PrimaryCommand = new System.Windows.Input.RoutedCommand("PrimaryCommand", typeof(ProblemCommands2));
		public static readonly System.Windows.Input.RoutedCommand SecondaryCommand = new System.Windows.Input.RoutedCommand("SecondaryCommand", typeof(ProblemCommands2));
		public static readonly System.Windows.Input.RoutedCommand TertiaryCommand = new System.Windows.Input.RoutedCommand("TertiaryCommand", typeof(ProblemCommands2));
		public static readonly System.Windows.Input.RoutedCommand QuaternaryCommand = new System.Windows.Input.RoutedCommand("QuaternaryCommand", typeof(ProblemCommands2));
		public static readonly System.Windows.Input.RoutedCommand QuinaryCommand = new System.Windows.Input.RoutedCommand("QuinaryCommand", typeof(ProblemCommands2));
		public static readonly System.Windows.Input.RoutedCommand SenaryCommand = new System.Windows.Input.RoutedCommand("SenaryCommand", typeof(ProblemCommands2));
		public static readonly System.Windows.Input.RoutedCommand SeptenaryCommand = new System.Windows.Input.RoutedCommand("SeptenaryCommand", typeof(ProblemCommands2));
	}
}
#pragma warning restore 1591
