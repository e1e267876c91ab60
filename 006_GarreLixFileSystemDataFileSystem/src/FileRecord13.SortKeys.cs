namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// The web-url columns that FileListView8's sorts read on its items (FileRecord7's BaseUrl, ContentUrl and
	/// IconUrl under the same hidden names); a file that is no web url has none of them.
	/// </summary>
	public partial class FileRecord13
	{
		public string _2049225517 { get { FileWebUrl url = this as FileWebUrl; return url == null ? null : url.BaseUrl; } }
		public string _922657072 { get { FileWebUrl url = this as FileWebUrl; return url == null ? null : url.ContentUrl; } }
		public string __2110921807 { get { FileWebUrl url = this as FileWebUrl; return url == null ? null : url.IconUrl; } }

		/// <summary>The file's last change, which FileListView8's date sort orders its web urls by.</summary>
		public System.Nullable<System.DateTime> LastModified { get { return this.ModifiedDate; } }
	}
}
