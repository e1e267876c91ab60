namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System;

	public abstract partial class ItemOptions
	{
		/// <summary>LastModified, under the name 005's note page (FolderEntryNotePage) sorts and pages by.</summary>
		public Nullable<DateTime> __284759458 { get { return this.LastModified; } set { this.LastModified = value; } }
	}
}
