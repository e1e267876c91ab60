namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq.Mapping;

	/// <summary>
	/// The rest of the security storage's columns that the storage list's filter stages (005 FileListControl4)
	/// sort by: StoreEntryKind under its hidden name, as the list's field descriptors give it, and the key,
	/// the three state flags and the three paths under the names the stages of its other form read
	/// (FileListControl4.2/.5: EntryName, Flag/SecondFlag/ThirdFlag, PrimarySortText/SecondarySortText/TertiarySortText),
	/// in table order.
	/// </summary>
	public partial class RecordEntry
	{
		[Column(Name="[StoreEntryKind]", DbType="NVarChar(50) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.WhenChanged)]
		public string _1245751044
		{
			get { return this.StoreEntryKind; }
			set { this.StoreEntryKind = value; }
		}

		public string EntryName { get { return this.StoreId; } set { this.StoreId = value; } }
		public bool Flag { get { return this.AllocationFailed; } set { this.AllocationFailed = value; } }
		public bool SecondFlag { get { return this.IsStoreActive; } set { this.IsStoreActive = value; } }
		public bool ThirdFlag { get { return this.IsUpdatePending; } set { this.IsUpdatePending = value; } }
		public string PrimarySortText { get { return this.StorePath; } set { this.StorePath = value; } }
		public string SecondarySortText { get { return this.StoreRoot; } set { this.StoreRoot = value; } }
		public string TertiarySortText { get { return this.TempFilePath; } set { this.TempFilePath = value; } }
	}
}
