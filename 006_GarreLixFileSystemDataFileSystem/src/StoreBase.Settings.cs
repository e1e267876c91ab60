namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// A security storage as the shell's store editor and settings dialog read it (under the name
	/// SecurityStoreRecord): its entry's kind (KindName = StoreEntryKind), title (Title = StoreName) and the
	/// four settings of the entry, in the dialog's order (name, path, relative path, file name): FirstSetting =
	/// StoreEntry, SecondSetting = StoreEntryDisplay, ThirdSetting = StoreRoot, FourthSetting = StorePath
	/// (our reading of the columns; the code names them nowhere).
	/// </summary>
	public abstract partial class StoreBase
	{
		/// <summary>
		/// The entry kinds' names (the shell's StoreKinds.EntryKind, under the settings dialog's names) in the
		/// order the shell offers the kinds (its CategoryLabels: application, special, virtual folder, disk
		/// path, unassigned).
		/// </summary>
		public static readonly string[] KindNames = { "Application_Named_Folders", "Application_Systemic_Folders", "Custom_Folder_Storage", "Full_Path_Folder_Storage", "Protected_Folder_Storage" };

		public string KindName { get { return this.StoreEntryKind; } set { this.StoreEntryKind = value; } }
		public string Title { get { return this.StoreName; } set { this.StoreName = value; } }
		public string FirstSetting { get { return this.StoreEntry; } set { this.StoreEntry = value; } }
		public string SecondSetting { get { return this.StoreEntryDisplay; } set { this.StoreEntryDisplay = value; } }
		public string ThirdSetting { get { return this.StoreRoot; } set { this.StoreRoot = value; } }
		public string FourthSetting { get { return this.StorePath; } set { this.StorePath = value; } }
	}
}
