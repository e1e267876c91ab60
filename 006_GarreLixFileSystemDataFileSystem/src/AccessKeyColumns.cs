namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq;

	// The access record's key columns under the names the access sources' filters give them.

	public partial class FileItem2
	{
		/// <summary>AccessorID.</summary>
		public string __786262904 { get { return this.Label; } set { this.Label = value; } }

		/// <summary>GlobalID.</summary>
		public string __477368715 { get { return this.Notes; } set { this.Notes = value; } }

		/// <summary>ContainerID.</summary>
		public string _1462804541 { get { return this.CreatedBy; } set { this.CreatedBy = value; } }

		/// <summary>KeyData.</summary>
		public Binary _557062667 { get { return this.Content; } set { this.Content = value; } }
	}

	public partial class FolderItem2
	{
		/// <summary>AccessorID.</summary>
		public string __786262904 { get { return this.Label; } set { this.Label = value; } }

		/// <summary>GlobalID.</summary>
		public string __477368715 { get { return this.Notes; } set { this.Notes = value; } }

		/// <summary>ContainerID.</summary>
		public string _1462804541 { get { return this.CreatedBy; } set { this.CreatedBy = value; } }

		/// <summary>KeyData.</summary>
		public Binary _557062667 { get { return this.Content; } set { this.Content = value; } }
	}
}
