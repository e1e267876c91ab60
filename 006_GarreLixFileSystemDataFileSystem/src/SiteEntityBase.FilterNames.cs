namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System;

	/// <summary>
	/// A security domain row of either layout (SecurityDomain, SecurityDomain2) under the names the filters'
	/// FieldDescriptor2 and the domain list give its columns: a domain's child domains are rows of this base,
	/// and the domain list (005's ColumnCatalog) pages and filters them through these names, so they stand
	/// on the base that carries the columns rather than on the numbered names FolderEntry3 and FileEntry16.
	/// </summary>
	public abstract partial class SiteEntityBase
	{
		/// <summary>GroupID.</summary>
		public string _865653210 { get { return this.Id; } set { this.Id = value; } }

		/// <summary>InheritParentKey.</summary>
		public bool __203576630 { get { return this.IsEnabled; } set { this.IsEnabled = value; } }

		/// <summary>IsDataRecovered.</summary>
		public bool __538537694 { get { return this.IsLocked; } set { this.IsLocked = value; } }

		/// <summary>NameOfUser.</summary>
		public string _1002456835 { get { return this.Name; } set { this.Name = value; } }

		/// <summary>DomainLabel.</summary>
		public string __67752258 { get { return this.Description; } set { this.Description = value; } }

		/// <summary>IsDefaultDomain.</summary>
		public Nullable<bool> __1615371091 { get { return this.IsTrusted; } set { this.IsTrusted = value; } }

		/// <summary>LastKeyLoaded.</summary>
		public Nullable<DateTime> __1425929487 { get { return this.LastModified; } set { this.LastModified = value; } }

		/// <summary>PwdString.</summary>
		public string __1687683897 { get { return this.Comment; } set { this.Comment = value; } }

		/// <summary>SessionExpireTime.</summary>
		public Nullable<int> _1322469778 { get { return this.Port; } set { this.Port = value; } }
	}
}
