namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System;

	/// <summary>
	/// The two sort keys ColumnCatalog's queries order the security domains by: ItemName, the name column
	/// (GroupID, the record's Name); PageNumber, its one numeric column (SessionExpireTime, Priority).
	/// </summary>
	public partial interface DataRecord7
	{
		string ItemName { get; }
		Nullable<int> PageNumber { get; }
	}

	public abstract partial class SiteEntityBase
	{
		string DataRecord7.ItemName { get { return ((DataRecord7)this).Name; } }
		Nullable<int> DataRecord7.PageNumber { get { return ((DataRecord7)this).Priority; } }
	}
}
