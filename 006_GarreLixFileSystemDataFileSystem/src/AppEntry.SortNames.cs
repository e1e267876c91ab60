namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System;

	/// <summary>
	/// The handler row's RunAsAdmin column under the name the search queries and the providers' sort rule
	/// (CompositeDescendingSortOptions, "RunAsAdmin") order by; its CmdLineParameters column under the name
	/// the search queries' fourth column (CompositeSortColumn, paired with CmdLineParametersSortRule) orders by.
	/// </summary>
	public partial class AppEntry
	{
		public Nullable<bool> _889596124 { get { return RunAsAdmin; } set { RunAsAdmin = value; } }
		public string Date { get { return CmdLineParameters; } set { CmdLineParameters = value; } }
	}
}
