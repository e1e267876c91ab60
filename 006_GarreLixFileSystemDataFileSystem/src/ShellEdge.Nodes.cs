namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// The security storage row (SecurityStorage2) as 005's storage view model keeps it before the hub is
	/// enabled: the nodes it found for it, the share association by AccntSysID (Association) and the folder
	/// its storage roots in, by ApplCntxtID (StorageRoot). No column holds them; RecordEntry keeps its own.
	/// </summary>
	public partial class ShellEdge
	{
		private ShareItem association;
		private FolderRecord storageRoot;

		public ShareItem Association { get { return this.association; } set { if (this.association != value) { this.SendPropertyChanging(); this.association = value; this.SendPropertyChanged("Association"); } } }
		public FolderRecord StorageRoot { get { return this.storageRoot; } set { if (this.storageRoot != value) { this.SendPropertyChanging(); this.storageRoot = value; this.SendPropertyChanged("StorageRoot"); } } }
	}
}
