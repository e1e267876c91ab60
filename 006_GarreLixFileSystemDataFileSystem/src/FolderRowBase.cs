namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System;

	/// <summary>
	/// A folder entry row (FolderEntry, FolderEntry2 and their forms CacheItem and FileRecord25) as 005's
	/// FileSystemViewModel and EntryQueryView show, edit, sort and filter it (DataSource). The columns under
	/// the names those read (our choice where the code names none): Key = EntryID, Code = CategoryID,
	/// Caption = DisplayLabel, Rank and __2045281002 = DisplayOrder, _860114865 = EntryLabel, Modified and
	/// _380215588 = LastVisit, Path and _1800041906 = SchemaUri, AllocatedSize and _2055796050 = TimeOfStay,
	/// Length, _1368088964 and the file size __446967716 = TotalBytes. A folder entry has no extension or
	/// backup (__1301504490, _1216886533 are empty); Subject and Description2, which no column holds, are
	/// kept on the record.
	/// </summary>
	public abstract partial class FolderRowBase : DataSource
	{
		string DataSource.Key { get { return this.Name; } }
		public string Code { get { return this.Label; } }
		public string Caption { get { return this.Comment; } set { this.Comment = value; } }
		public int Rank { get { return this.Priority; } set { this.Priority = value; } }
		public Nullable<DateTime> Modified { get { return this.CreatedOn; } set { this.CreatedOn = value; } }
		public string Path { get { return this.Notes; } set { this.Notes = value; } }
		public Nullable<long> AllocatedSize { get { return this.StartTicks; } set { this.StartTicks = value; } }
		public Nullable<long> Length { get { return this.EndTicks; } set { this.EndTicks = value; } }
		public string Subject { get; set; }
		public string Description2 { get; set; }

		public int __2045281002 { get { return this.Priority; } }
		public string _860114865 { get { return this.Owner; } }
		public Nullable<DateTime> _380215588 { get { return this.CreatedOn; } }
		public string _1800041906 { get { return this.Notes; } }
		public Nullable<long> _2055796050 { get { return this.StartTicks; } }
		public Nullable<long> _1368088964 { get { return this.EndTicks; } }
		public long __446967716 { get { return this.EndTicks ?? 0; } }
		public string __1301504490 { get { return null; } }
		public Nullable<bool> _1216886533 { get { return null; } }
	}
}
