namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// The state the data providers (009) keep on every entity they load; they reach it through a
	/// cast to the entity root (the first commit names it EntityBase).
	/// </summary>
	public abstract partial class ChangeSender
	{
		/// <summary>
		/// Set when DataProviderStore has pointed the entity at its shared provider and change
		/// handler.
		/// </summary>
		public bool IsBound { get; set; }

		public bool IsNew { get; set; }

		public bool IsDirty { get; set; }

		/// <summary>
		/// True while the entity is filled from its source; the providers' change handlers write
		/// nothing back then. RecordBase's records keep theirs here too.
		/// </summary>
		public bool IsInitializing { get; set; }

		public bool IsLoaded { get; set; }

		/// <summary>
		/// True while a provider fills the entity's sets; its change handlers write nothing back then.
		/// </summary>
		public bool IsLoading { get; set; }

		/// <summary>
		/// The entity was filled from its source.
		/// </summary>
		public bool IsInitialized { get; set; }

		/// <summary>
		/// The entity differs from its source and is to be written back.
		/// </summary>
		public bool IsChanged { get; set; }

		public bool IsAttached { get; set; }

		/// <summary>
		/// The entity's folder keeps a tracking file (__cgwdb.2) that holds its id.
		/// </summary>
		public bool IsTracked { get; set; }

		/// <summary>
		/// Made from a change seen on the disk rather than read from a store.
		/// </summary>
		public bool IsTransient { get; set; }
	}
}
