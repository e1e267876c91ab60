namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System;

	public abstract partial class ItemOptions
	{
		/// <summary>LastModified, under the name 005's note page (FolderEntryNotePage) sorts and pages by.</summary>
		public Nullable<DateTime> __284759458 { get { return this.LastModified; } set { this.LastModified = value; } }

		/// <summary>The note's author (AuthorID: IdentityId), under the name the note page's field paths read it by.</summary>
		public string __68760260 { get { return this.IdentityId; } set { this.IdentityId = value; } }

		public DateTime __1124629653 { get { return this.CreateTime; } set { this.CreateTime = value; } }
	}
}
