namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The four sort columns of SortableItemView (FileItem13's page) under the names its sorts give them, as
	/// the application grammar names them (ApplicationNodes.cs): DataAppName _247287060 (the item's
	/// Name, which its record's Name fills), FileExtSet _421478588 (the record's Category, the column it
	/// stands for), AppEdition _611387507 and AppVersion __1507389540 (the record's own).
	/// </summary>
	public partial class FileItem13
	{
		public string _247287060 { get { return Name; } }
		public string _421478588 { get { return entity == null ? null : entity.Category; } }
		public string _611387507 { get { return entity == null ? null : entity._611387507; } }
		public string __1507389540 { get { return entity == null ? null : entity.__1507389540; } }
	}
}
