using System;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// An item of SortableItemList8 over one loaded item record: the hub's loader (FileSystemSyncView) and
	/// the page name it FileClosedArgs, the rest of the view FileEntryViewModel4 (whose page is
	/// SortableItemList8 and whose record, FileRecord20, is the ItemRecord the loader hands in), so it is
	/// that view model under the loader's and the page's names: the update flags (IsUpdated: IsModified,
	/// HasUpdates: AnyModified), the two record flags the page chooses items by (IsToEntriePath: the
	/// record's IsAvailable, _blnIsDirectory: its IsDataBacked, the two a new item starts without), the
	/// hooks the page calls (_OnItemAdded, _OnItemRemoved: ResetState, ReleaseState; _OnReExecute rebinds
	/// the record) and its nine sort columns (our choice: the record's nine detail texts, in order).
	/// </summary>
	public class FileClosedArgs : FileEntryViewModel4
	{
		public FileClosedArgs()
		{
		}

		public FileClosedArgs(FileRecord20 entity) : base(entity)
		{
		}

		/// <summary>
		/// The loader only asks for an item without a record and sets Entity itself; as
		/// FileEntryViewModel4.Create makes them, a new item starts modified.
		/// </summary>
		public static FileClosedArgs CreateInstance(bool withoutEntity)
		{
			FileClosedArgs created = new FileClosedArgs();
			created.IsModified = true;
			return created;
		}

		public static bool HasUpdates { get { return AnyModified; } set { AnyModified = value; } }

		public bool IsUpdated { get { return IsModified; } set { IsModified = value; } }
		public bool IsToEntriePath { get { return IsAvailable; } set { IsAvailable = value; } }
		public bool _blnIsDirectory { get { return IsDataBacked; } set { IsDataBacked = value; } }
		public string _strFileSystemVShellExeName { get { return DetailText1; } }
		public string FileSystemVShellExePath { get { return DetailText2; } }
		public string _datFileSystemVShellExeModified { get { return DetailText3; } }
		public string _intFileSystemVShellExeNumber { get { return DetailText4; } }
		public string _strFileSystemVShellExeSize { get { return DetailText5; } }
		public string _strFileSystemVShellExeDeclarationDescription { get { return DetailText6; } }
		public string _strWhat { get { return DetailText7; } }
		public string _strWhere { get { return DetailText8; } }
		public string _blnIsReadonly { get { return DetailText9; } }

		public void _OnItemAdded()
		{
			ResetState();
		}

		public void _OnItemRemoved()
		{
			ReleaseState();
		}

		public void _OnReExecute()
		{
			BindEntity(Entity);
		}
	}
}
