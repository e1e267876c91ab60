namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The hub's sets in which the entity wrappers look up a related item again by a key of their record
	/// (FolderNode, FileSystemNodeViewModel, PageChange, FileItem9, FileSystemItem, FileEntryViewModel4):
	/// the hub's set of the kind they return (our choice where the hub keeps one already), and the folder
	/// pager that the folder link view's record handlers hand their FileItem14 items to.
	/// </summary>
	public partial class FileSystemSyncView
	{
		public static HubItemSet<FileItemViewModel> ShareSink = new HubItemSet<FileItemViewModel>();
		public static HubItemSet<ConfigArgs> CategoriesSource = new HubItemSet<ConfigArgs>();

		public static HubItemSet<AccessAccountViewModel> ParentNodeCache { get { return AccessAccountSet; } }
		public static HubItemSet<ColumnEntry2> RelatedNodeCache { get { return SecurityDomainSource; } }
		public static HubItemSet<EntityViewModel> DomainsSource { get { return EntityViewModels; } }
		public static HubItemSet<FileSystemViewModel> ParentsSource { get { return FileSystemSet; } }
		public static HubItemSet<FileSystemViewModel> ViewModels { get { return FileSystemSet; } }
		public static HubItemSet<DbItem> FoldersSource { get { return DbItems; } }

		/// <summary>
		/// The folder pager (CurrentPager) that takes changed FileItem14 items; made when none is installed yet.
		/// </summary>
		public static FolderPager ActiveView
		{
			get { return CurrentPager ?? (CurrentPager = new FolderPager()); }
		}
	}
}
