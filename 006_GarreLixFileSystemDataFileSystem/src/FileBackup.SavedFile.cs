namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq.Mapping;

	/// <summary>
	/// A backup's saved copy (FileBackup.SavedFileID) under the name the backup pages' filter language
	/// gives it (_310014389).
	/// </summary>
	public partial class ItemEntry
	{
		private string _310014389Value;
		[Column(Name="[SavedFileID]", Storage="_310014389Value", DbType="UniqueIdentifier NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public string _310014389
		{
			get { return this._310014389Value; }
			set { this.SetValue(ref this._310014389Value, value, "_310014389"); }
		}
	}

	public partial class EntryChangeArgs
	{
		public string _310014389 { get { return this.SavedFileId; } set { this.SavedFileId = value; } }
	}
}
