/*
 * Declares a command class over Answer entities that passes a handler, a filter and, optionally,
 * an array of matchers to CommandBase, and exposes seventeen WPF RoutedCommand objects as static
 * fields. Both constructors are private, so no instance can be created from outside the class,
 * while the static commands are open to all.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public class ProblemEditor3 : CommandBase <Answer>
	{
		/// <summary>
		/// Forwards the handler and filter to CommandBase without any validators.
		/// </summary>
		private ProblemEditor3 (EntityHandler <Answer> exe, EntityFilter <Answer> prob) : base (exe, prob)
		{}
		/// <summary>
		/// Also forwards the matcher array to CommandBase as its validators.
		/// </summary>
		private ProblemEditor3 (EntityHandler <Answer> exe, EntityFilter <Answer> prob, EntityMatcher <Answer>[] validators) : base (exe, prob, validators)
		{}
		/// <summary>
		/// Each command is static and readonly, so every binding shares one instance; the string
		/// and owner type only identify it.
		/// </summary>
		public static readonly RoutedCommand CommandOne = new RoutedCommand("CommandOne", typeof(ProblemEditor3));

		public static readonly RoutedCommand CommandTwo = new RoutedCommand("CommandTwo", typeof(ProblemEditor3));

		public static readonly RoutedCommand CommandThree = new RoutedCommand("CommandThree", typeof(ProblemEditor3));

		public static readonly RoutedCommand CommandFour = new RoutedCommand("CommandFour", typeof(ProblemEditor3));

		public static readonly RoutedCommand CommandFive = new RoutedCommand("CommandFive", typeof(ProblemEditor3));

		public static readonly RoutedCommand CommandSix = new RoutedCommand("CommandSix", typeof(ProblemEditor3));

		public static readonly RoutedCommand CommandSeven = new RoutedCommand("CommandSeven", typeof(ProblemEditor3));

		public static readonly RoutedCommand CommandEight = new RoutedCommand("CommandEight", typeof(ProblemEditor3));

		public static readonly RoutedCommand CommandNine = new RoutedCommand("CommandNine", typeof(ProblemEditor3));

		public static readonly RoutedCommand CommandTen = new RoutedCommand("CommandTen", typeof(ProblemEditor3));

		public static readonly RoutedCommand CommandEleven = new RoutedCommand("CommandEleven", typeof(ProblemEditor3));

		public static readonly RoutedCommand CommandTwelve = new RoutedCommand("CommandTwelve", typeof(ProblemEditor3));

		public static readonly RoutedCommand CommandThirteen = new RoutedCommand("CommandThirteen", typeof(ProblemEditor3));

		public static readonly RoutedCommand CommandFourteen = new RoutedCommand("CommandFourteen", typeof(ProblemEditor3));

		public static readonly RoutedCommand CommandFifteen = new RoutedCommand("CommandFifteen", typeof(ProblemEditor3));

		public static readonly RoutedCommand CommandSixteen = new RoutedCommand("CommandSixteen", typeof(ProblemEditor3));

		/// <summary>
		/// A RoutedCommand runs no code itself: with no CommandBinding along the route, CanExecute
		/// returns false.
		/// </summary>
		public static readonly RoutedCommand CommandSeventeen = new RoutedCommand("CommandSeventeen", typeof(ProblemEditor3));
	}
}
