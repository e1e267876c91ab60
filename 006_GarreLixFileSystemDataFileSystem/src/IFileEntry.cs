using System;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// A catalogued file as the UI layer's queries (005) constrain on it, sort it and filter it: the
	/// members that they read and that the entity base FileRecordBase2 (FileNode ...) carries.
	/// </summary>
	public interface IFileEntry
	{
		string FileName { get; }
		long FileSize { get; }
		bool IsReadOnly { get; }
		Nullable<bool> IsHidden { get; }
		Nullable<bool> IsSystem { get; }
		Nullable<bool> IsArchived { get; }
		Nullable<bool> IsPinned { get; }
		Nullable<bool> IsEncrypted { get; }
	}
}
