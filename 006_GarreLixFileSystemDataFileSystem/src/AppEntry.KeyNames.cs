namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System;

	/// <summary>
	/// The handler row's AssocWeight and CmdLineParameters columns under the names the application query's
	/// key columns (005's FileSystemQuery.CompositeKeyColumn and CompositeKeyLookup) order by, after AppKey
	/// and FileKey, in table order.
	/// </summary>
	public partial class AppEntry
	{
		public Nullable<double> NumericValue { get { return AssocWeight; } set { AssocWeight = value; } }
		public string TertiaryKey { get { return CmdLineParameters; } set { CmdLineParameters = value; } }
	}
}
