namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System;

	/// <summary>
	/// A folder entry row (FolderEntry or FolderEntry2, FileSys.FolderEntry) as the entry queries and the file
	/// system view model read it (DataSource): the entries' view (005's EntryQueryView) pages the folder entries
	/// of both layouts as DataSource. Each member stands on the column its filter-language name pairs with:
	/// DisplayOrder (Priority), EntryLabel (Owner), LastVisit (CreatedOn), SchemaUri (Notes), TimeOfStay
	/// (StartTicks), TotalBytes (EndTicks). A folder entry has no file, so the file's size is its TotalBytes,
	/// and it has no extension and no backup flag.
	/// </summary>
	public abstract partial class FolderRowBase : DataSource
	{
		string DataSource.Key { get { return this.EntityKey; } }
		string DataSource.Code { get { return this.Label; } }
		int DataSource.__2045281002 { get { return this.Priority; } }
		string DataSource._860114865 { get { return this.Owner; } }
		Nullable<DateTime> DataSource._380215588 { get { return this.CreatedOn; } }
		string DataSource._1800041906 { get { return this.Notes; } }
		Nullable<long> DataSource._2055796050 { get { return this.StartTicks; } }
		Nullable<long> DataSource._1368088964 { get { return this.EndTicks; } }
		long DataSource.__446967716 { get { return this.EndTicks ?? 0; } }
		string DataSource.__1301504490 { get { return null; } }
		Nullable<bool> DataSource._1216886533 { get { return null; } }

		/// <summary>DisplayLabel.</summary>
		string DataSource.Caption { get { return this.Comment; } set { this.Comment = value; } }

		/// <summary>SchemaUri.</summary>
		string DataSource.Path { get { return this.Notes; } set { this.Notes = value; } }

		/// <summary>EntryLabel.</summary>
		string DataSource.Description2 { get { return this.Owner; } set { this.Owner = value; } }

		/// <summary>SiteID.</summary>
		string DataSource.Subject { get { return this.Category; } set { this.Category = value; } }

		/// <summary>DisplayOrder.</summary>
		int DataSource.Rank { get { return this.Priority; } set { this.Priority = value; } }

		/// <summary>LastVisit.</summary>
		Nullable<DateTime> DataSource.Modified { get { return this.CreatedOn; } set { this.CreatedOn = value; } }

		/// <summary>TotalBytes.</summary>
		Nullable<long> DataSource.Length { get { return this.EndTicks; } set { this.EndTicks = value; } }
		Nullable<long> DataSource.AllocatedSize { get { return this.EndTicks; } set { this.EndTicks = value; } }
	}
}
