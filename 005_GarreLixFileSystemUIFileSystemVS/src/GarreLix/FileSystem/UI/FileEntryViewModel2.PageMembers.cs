using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The web URL entry under the names its page (VShellFileList) and pager (FileTreePager) give it:
	/// its key, page source, flags and sort columns (FileID, ReferenceID, Dumy).
	/// </summary>
	public partial class FileEntryViewModel2
	{
		public string Label { get { return FileId; } }

		public FileTreePager.PageSourceBase DataSource { get { return Loader; } set { Loader = value; } }

		public bool IsDeleted
		{
			get { return _entity != null && _entity.IsDeleted; }
			set { if (_entity != null) _entity.IsDeleted = value; }
		}

		public bool IsEntityBacked { get { return IsCacheEnabled; } set { IsCacheEnabled = value; } }

		public bool IsChanged { get { return IsDirty; } set { IsDirty = value; } }

		public static bool AnyChanged { get { return AnyDirty; } set { AnyDirty = value; } }

		public ContentMode Mode { get { return DisplayMode; } set { DisplayMode = value; } }

		public void CopyValuesToEntity() { CopyToRecord(); }

		public bool __1267499714 { get { return IsVisible; } set { IsVisible = value; } }
		public bool _1103362735 { get { return IsCacheEnabled; } set { IsCacheEnabled = value; } }
		public void _1760415547() { OnLoaded(); }
		public void _1022521303() { OnUnloaded(); }
		public void _2118510386() { AttachRecord(_entity); }

		public string __390303800 { get { return FileId; } }
		public string _926144126 { get { return ReferenceId; } }
		public string _2047283598 { get { return Title; } }
	}
}
