namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// The file-system type's id (the FileSysID column), which its item (005's ObjectFileBackupDomain) reads
	/// and writes back as Id.
	/// </summary>
	public abstract partial class TokenRecord
	{
		public new string Id
		{
			get { return this._41793214; }
			set { this._41793214 = value; }
		}
	}
}
