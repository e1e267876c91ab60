namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System;
	using System.ComponentModel;

	/// <summary>
	/// A security storage as 005's storage view model holds it: either form of the Access.SecurityStorage row,
	/// SecurityStorage (RecordEntry) or SecurityStorage2 (ShellEdge, the row its domains and log entries
	/// link to). StoreBase, the base of both, carries it (FolderEntries.cs, StoreBase.ViewMarks.cs).
	/// </summary>
	public partial interface FileEntry17 : INotifyPropertyChanging, INotifyPropertyChanged
	{
		string Key { get; set; }
		string Description { get; set; }
		string Path { get; set; }
		bool IsVisible { get; set; }
		bool IsReadOnly { get; set; }
		bool IsSecure { get; set; }
		string Domain { get; set; }
		string PrimaryName { get; set; }
		string Category { get; set; }
		string Scope { get; set; }
		string SecondaryName { get; set; }
		Nullable<bool> IsAllowed { get; set; }
		Nullable<bool> IsDenied { get; set; }
		string Source { get; set; }
		string Target { get; set; }
		string Note { get; set; }
		bool IsDeferred { get; set; }
		bool NeedsRefresh { get; set; }
		bool IsHidden { get; set; }
		bool IsPinned { get; set; }
	}
}
