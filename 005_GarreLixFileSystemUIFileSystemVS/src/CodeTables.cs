using System.Collections.Generic;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The column name tables (name to column number) that the queries' clause and path builders make on
	/// first use and share between all their instances.
	/// </summary>
	internal static class CodeTables
	{
		public static Dictionary<string, int> CodeTable87;
		public static Dictionary<string, int> CodeTable150;
	}
}
