using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// A window title as the shell sets it (008's VirtualShellManager.ShellTitle): its text and the fields it names
	/// between braces ("{Name} - {Path}" names Name and Path); a title that names none is plain text. The brace
	/// form is our choice (the first commit has no title parser).
	/// </summary>
	public class TitleExpression
	{
		private readonly List<string> fields = new List<string>();

		public string Text { get; set; }

		public List<string> Fields
		{
			get { return fields; }
		}
	}

	/// <summary>
	/// The shell's second title line (VirtualShellManager.SecondaryTitle).
	/// </summary>
	public class SubtitleExpression : TitleExpression
	{
	}

	/// <summary>
	/// The title the shell shows, as parsed when it was set.
	/// </summary>
	public static class TitleContext
	{
		public static TitleExpression Expression { get; set; }
	}

	/// <summary>
	/// The second title line the shell shows, as parsed when it was set.
	/// </summary>
	public static class SubtitleContext
	{
		public static TitleExpression Expression { get; set; }
	}

	/// <summary>
	/// Parses a title text into expression: its text and the fields it names; formatted tells whether it names any.
	/// </summary>
	public static class ExpressionEvaluator
	{
		private static readonly Regex Field = new Regex(@"\{([^{}]+)\}");

		public static T Parse<T>(T expression, string text, out bool formatted) where T : TitleExpression
		{
			expression.Text = text;
			expression.Fields.Clear();
			if (!string.IsNullOrEmpty(text))
				foreach (Match match in Field.Matches(text))
					expression.Fields.Add(match.Groups[1].Value.Trim());
			formatted = expression.Fields.Count > 0;
			return expression;
		}
	}
}
