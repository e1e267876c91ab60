/*
 * Keeps in-memory collections for each entity kind of the context: a ConcurrentBag per kind, a
 * LINQ to SQL Table where one is exposed, and for keyed kinds an Add method that keeps the bag and
 * a string-keyed ConcurrentDictionary in step. Plain bag properties create an empty bag on first
 * read. Flag-guarded properties mark the bag as loaded under their own lock object on first read;
 * Folders and Volumes also fill it through a load call at that point. Their setters either reset
 * bag, flag and dictionary on null or install the given bag. The Add methods lock the current bag
 * instance, not the property's lock object, so a setter that swaps the bag changes which object
 * later Add calls lock. The class also holds static fields named CompiledQuery..., all set to null
 * in this file, plus a static mapping source and a public SyncRoot object shared by every
 * instance.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Linq;
	using System.Linq.Expressions;
	using System;

	public partial class FileSystemVShellDataContext : System.Data.Linq.DataContext
	{
		
		


		




		
		



		

		




		


		
		
		




		
		
		



		/// <summary>
		/// Adds a cached page unless a live page with the same EntityKey is already present. A page
		/// whose stored entry has IsDeleted set counts as absent, so it can be replaced. The key
		/// must not be null, because ConcurrentDictionary rejects null keys with
		/// ArgumentNullException.
		/// </summary>
		public void AddCachedPage(CachedPage entity)
		{
			// Gets the entry already stored under the same key; it is read only for its IsDeleted
			// flag.
			CachedPage item;
			var lockTaken = false;
			try
			{ 
				// CachedPageBag must be non-null here. Monitor.Enter with a ref flag sets
				// lockTaken only once the lock is held, so the finally block releases only a lock
				// this call owns.
				System.Threading.Monitor.Enter(CachedPageBag, ref lockTaken);
				// Example: with nothing stored under key "a", TryGetValue fails and the entity is
				// added. A second live entity with key "a" is skipped. If the stored "a" has
				// IsDeleted set, the new entity is added and takes its place in the dictionary.
				if (!CachedPages.TryGetValue(entity.EntityKey, out item) || item.IsDeleted)
				{
					// The bag is written before the dictionary. A replaced deleted entry stays in
					// the bag, because ConcurrentBag has no way to remove a chosen item.
					CachedPageBag.Add(entity);
					// The update delegate returns the new entity, so the add path and the replace
					// path both leave exactly this entity under the key. The check above decides
					// which path applies.
					CachedPages.AddOrUpdate(entity.EntityKey, entity, (k, v) => entity);
				}
			}
			finally
			{
				// Releases the same bag object that was locked, which is only guaranteed when
				// CachedPageBag was not reassigned in between.
				if (lockTaken) System.Threading.Monitor.Exit(CachedPageBag);
			}
		}

		/// <summary>
		/// Creates an empty bag on the first read and then returns that same instance. Nothing in
		/// this getter fills it or reads the database.
		/// </summary>
		public System.Collections.Concurrent.ConcurrentBag<Document2> Documents
		{
			get
			{
				// There is no lock around this check, unlike the flag-guarded properties below.
				if(DocumentBag == null)
					DocumentBag = new System.Collections.Concurrent.ConcurrentBag<Document2>();
				return DocumentBag; 
			}
		}
		
		/// <summary>
		/// Each read calls GetTable, so this property returns the context's own Table for Document2
		/// instead of a new query.
		/// </summary>
		public System.Data.Linq.Table<Document2> DocumentTable
		{
			get
			{
				return this.GetTable<Document2>();
			}
		}


		/// <summary>
		/// Getter loads the folders once under FolderLock. The setter either resets them (null) or
		/// installs a supplied bag and merges it once per context.
		/// </summary>
		public System.Collections.Concurrent.ConcurrentBag<RemoteSite> Folders
		{
			get
			{
				// Unlocked fast path: once the flag is true, reads return the bag without taking
				// FolderLock.
				if ((FolderLoaded2 == false))
				{
					var lockTaken = false;
					try
					{
						System.Threading.Monitor.Enter(FolderLock, ref lockTaken);
						// Second check inside the lock. A thread that waited while another thread
						// loaded returns the loaded bag instead of loading again.
						if (FolderLoaded2) return FolderSiteBag;
						// The flag is set before loading starts. A read of Folders made during
						// LoadAttachments on the same thread re-enters the monitor and skips loading a
						// second time. If loading throws, the flag stays true and no retry happens
						// on later reads.
						FolderLoaded2 = true;
						// LoadAttachments receives the FolderSiteBag instance that is current at
						// this moment.
						this.LoadAttachments(FolderSiteBag);
					}
					finally
					{
						if (lockTaken) System.Threading.Monitor.Exit(FolderLock);
					}
				}
				// Returned whether or not this call did the loading.
				return FolderSiteBag;
			}
			set
			{
				var lockTaken = false;
				try
				{
					System.Threading.Monitor.Enter(FolderLock, ref lockTaken);
					// Assigning null acts as a reset request, not as storing null.
					if ((value == null))
					{
						// If the folders were never loaded, assigning null does nothing and the
						// current bag is kept.
						if (FolderLoaded2)
						{
							FolderLoaded2 = false;
							// Fresh empty bag and dictionary with the flag cleared, so the next
							// read of Folders runs LoadAttachments again.
							FolderSiteBag = new System.Collections.Concurrent.ConcurrentBag<RemoteSite>();
							FoldersByKey = new System.Collections.Concurrent.ConcurrentDictionary<string, RemoteSite>();
						}
					}
					else
					{
						// A non-null value replaces the bag, but FoldersByKey is left as it was.
						// AddFolder therefore still sees the keys recorded for the previous bag.
						FolderSiteBag = value;
						// FolderMerged is never cleared in this file, so only the first non-null
						// assignment per context is merged. Later assignments just replace the
						// bag.
						if ((FolderMerged == false))
						{
							FolderMerged = true;
							// The bag is passed by ref, so MergeAttachments may replace the FolderSiteBag
							// field itself.
							MergeAttachments(ref FolderSiteBag);
						}
					}
				}
				finally
				{
					if (lockTaken) System.Threading.Monitor.Exit(FolderLock);
				}
			}
		}
		
		/// <summary>
		/// Same rule as AddCachedPage, keyed by EntityKey. A folder is added only if no entry with
		/// that key exists or the stored one has IsDeleted set.
		/// </summary>
		public void AddFolder(RemoteSite entity)
		{
			// Receives the stored folder for the key, if any, so its IsDeleted flag can be
			// checked.
			RemoteSite item;
			var lockTaken = false;
			try
			{ 
				// FolderSiteBag must be non-null here. Locking the bag ties this method to whichever
				// bag instance is current at the moment of the call.
				System.Threading.Monitor.Enter(FolderSiteBag, ref lockTaken);
				// EntityKey must be non-null, since ConcurrentDictionary rejects null keys.
				if (!FoldersByKey.TryGetValue(entity.EntityKey, out item) || item.IsDeleted)
				{
					FolderSiteBag.Add(entity);
					// Stores this entity under the key whether the key was absent or held a
					// deleted entry.
					FoldersByKey.AddOrUpdate(entity.EntityKey, entity, (k, v) => entity);
				}
			}
			finally
			{
				// Exits the monitor on FolderSiteBag as it is now. If the setter swapped the field
				// during the call, this is a different object from the one entered.
				if (lockTaken) System.Threading.Monitor.Exit(FolderSiteBag);
			}
		}

		/// <summary>
		/// Lazily created like Documents. Separate from Folders, which loads through
		/// LoadAttachments.
		/// </summary>
		public System.Collections.Concurrent.ConcurrentBag<Attachment> Attachments
		{
			get
			{
				if (AttachmentBag == null)
					AttachmentBag = new System.Collections.Concurrent.ConcurrentBag<Attachment>();
				return AttachmentBag; 
			}
		}
		
		/// <summary>
		/// Returns the attachment table and runs MergeAttachments on it once per context, the first
		/// time this property is read.
		/// </summary>
		public System.Data.Linq.Table<Attachment> AttachmentTable
		{
			get
			{
				// GetTable returns the context's table for Attachment each time.
				var items = this.GetTable<Attachment>();
				if ((AttachmentTableMerged == false))
				{
					// The flag is set before the merge, so a read of AttachmentTable from inside
					// MergeAttachments returns the table without merging again. The flag has no
					// lock around it.
					AttachmentTableMerged = true;
					MergeAttachments(items);
				}
				return items;
			}
		}

		/// <summary>
		/// The getter only marks the bag as loaded; no load method runs. The only effect of the
		/// flag is that a later null assignment resets the bag and SharesByKey.
		/// </summary>
		public System.Collections.Concurrent.ConcurrentBag<ChangeItem25> Shares
		{
			get
			{
				if ((ShareLoaded == false))
				{
					var lockTaken = false;
					try
					{
						System.Threading.Monitor.Enter(ShareLock, ref lockTaken);
						// No double check is needed here: setting the flag to true again is
						// harmless.
						ShareLoaded = true;
					}
					finally
					{
						if (lockTaken) System.Threading.Monitor.Exit(ShareLock);
					}
				}
				// Returns the bag without creating one, so it is whatever the setter or field
				// initialisation last stored.
				return ShareBag;
			}
			set
			{
				var lockTaken = false;
				try
				{
					System.Threading.Monitor.Enter(ShareLock, ref lockTaken);
					if ((value == null))
					{
						if (ShareLoaded)
						{
							// Clearing the flag means another null assignment does nothing until
							// Shares is read again.
							ShareLoaded = false;
							ShareBag = new System.Collections.Concurrent.ConcurrentBag<ChangeItem25>();
							// Key dictionary is replaced together with the bag, so keys from the
							// old bag no longer block AddShare.
							SharesByKey = new System.Collections.Concurrent.ConcurrentDictionary<string, ChangeItem25>();
						}
					}
					else
					{
						// Unlike Folders, no merge runs here. SharesByKey keeps its earlier keys.
						ShareBag = value;
					}
				}
				finally
				{
					if (lockTaken) System.Threading.Monitor.Exit(ShareLock);
				}
			}
		}
		
		/// <summary>
		/// Adds a share unless a live entry with the same EntityKey exists. Deleted entries are
		/// replaced in the dictionary and kept in the bag.
		/// </summary>
		public void AddShare(ChangeItem25 entity)
		{
			ChangeItem25 item;
			var lockTaken = false;
			try
			{ 
				// Locks the current ShareBag instance. The Shares setter locks ShareLock instead,
				// so the two use different monitors.
				System.Threading.Monitor.Enter(ShareBag, ref lockTaken);
				// A key whose stored share has IsDeleted set counts as free, so the new share
				// replaces it.
				if (!SharesByKey.TryGetValue(entity.EntityKey, out item) || item.IsDeleted)
				{
					ShareBag.Add(entity);
					SharesByKey.AddOrUpdate(entity.EntityKey, entity, (k, v) => entity);
				}
			}
			finally
			{
				if (lockTaken) System.Threading.Monitor.Exit(ShareBag);
			}
		}


		/// <summary>
		/// Lazily created, empty bag; PermissionTable is the database-side counterpart.
		/// </summary>
		public System.Collections.Concurrent.ConcurrentBag<EntityItem15> Permissions
		{
			get
			{
				if(PermissionBag == null)
					PermissionBag = new System.Collections.Concurrent.ConcurrentBag<EntityItem15>();
				return PermissionBag; 
			}
		}
		
		/// <summary>
		/// Thin wrapper over GetTable; unlike AttachmentTable it runs no merge.
		/// </summary>
		public System.Data.Linq.Table<EntityItem15> PermissionTable
		{
			get
			{
				return this.GetTable<EntityItem15>();
			}
		}



		/// <summary>
		/// Same pattern as Shares: reading marks the bag loaded, null resets bag and UsersByKey,
		/// and a non-null value swaps only the bag.
		/// </summary>
		public System.Collections.Concurrent.ConcurrentBag<QueryRow58> Users
		{
			get
			{
				if ((UserLoaded == false))
				{
					var lockTaken = false;
					try
					{
						System.Threading.Monitor.Enter(UserLock, ref lockTaken);
						// Only sets the flag; the bag comes from the setter or the field
						// initialiser.
						UserLoaded = true;
					}
					finally
					{
						if (lockTaken) System.Threading.Monitor.Exit(UserLock);
					}
				}
				return UserBag;
			}
			set
			{
				var lockTaken = false;
				try
				{
					System.Threading.Monitor.Enter(UserLock, ref lockTaken);
					if ((value == null))
					{
						// Resets only after at least one read, because only the getter sets
						// UserLoaded.
						if (UserLoaded)
						{
							UserLoaded = false;
							UserBag = new System.Collections.Concurrent.ConcurrentBag<QueryRow58>();
							UsersByKey = new System.Collections.Concurrent.ConcurrentDictionary<string, QueryRow58>();
						}
					}
					else
					{
						// UsersByKey is kept, so a user added before the swap still blocks a live
						// duplicate key afterwards.
						UserBag = value;
					}
				}
				finally
				{
					if (lockTaken) System.Threading.Monitor.Exit(UserLock);
				}
			}
		}
		
		/// <summary>
		/// Adds a user unless a live entry with the same EntityKey exists. The key must be non-null
		/// for the dictionary lookup.
		/// </summary>
		public void AddUser(QueryRow58 entity)
		{
			QueryRow58 item;
			var lockTaken = false;
			try
			{ 
				// The bag must be non-null, because Monitor.Enter throws on a null object.
				System.Threading.Monitor.Enter(UserBag, ref lockTaken);
				if (!UsersByKey.TryGetValue(entity.EntityKey, out item) || item.IsDeleted)
				{
					UserBag.Add(entity);
					// Replaces a deleted entry or adds a new key. Either way this entity ends up
					// as the stored value.
					UsersByKey.AddOrUpdate(entity.EntityKey, entity, (k, v) => entity);
				}
			}
			finally
			{
				if (lockTaken) System.Threading.Monitor.Exit(UserBag);
			}
		}


		/// <summary>
		/// Plain lazily created bag. No key dictionary or Add method goes with it here.
		/// </summary>
		public System.Collections.Concurrent.ConcurrentBag<RecordType43> Sessions
		{
			get
			{
				if(SessionBag == null)
					SessionBag = new System.Collections.Concurrent.ConcurrentBag<RecordType43>();
				return SessionBag; 
			}
		}
		
		/// <summary>
		/// Returns the context's table for RecordType43 on each read.
		/// </summary>
		public System.Data.Linq.Table<RecordType43> SessionTable
		{
			get
			{
				return this.GetTable<RecordType43>();
			}
		}



		/// <summary>
		/// Flag-guarded like Users: reading sets GroupLoaded, null resets bag and GroupsByKey, and
		/// a non-null value replaces only the bag.
		/// </summary>
		public System.Collections.Concurrent.ConcurrentBag<Group> Groups
		{
			get
			{
				if ((GroupLoaded == false))
				{
					var lockTaken = false;
					try
					{
						System.Threading.Monitor.Enter(GroupLock, ref lockTaken);
						// Marks the groups as loaded without loading anything.
						GroupLoaded = true;
					}
					finally
					{
						if (lockTaken) System.Threading.Monitor.Exit(GroupLock);
					}
				}
				return GroupBag;
			}
			set
			{
				var lockTaken = false;
				try
				{
					System.Threading.Monitor.Enter(GroupLock, ref lockTaken);
					if ((value == null))
					{
						if (GroupLoaded)
						{
							GroupLoaded = false;
							GroupBag = new System.Collections.Concurrent.ConcurrentBag<Group>();
							// A fresh dictionary drops every recorded key, so any group key can be
							// added again.
							GroupsByKey = new System.Collections.Concurrent.ConcurrentDictionary<string, Group>();
						}
					}
					else
					{
						// Swaps the bag only; GroupsByKey is unchanged.
						GroupBag = value;
					}
				}
				finally
				{
					if (lockTaken) System.Threading.Monitor.Exit(GroupLock);
				}
			}
		}
		
		/// <summary>
		/// Adds a group unless a live entry with the same EntityKey exists. An entry with IsDeleted
		/// set is treated as missing and is overwritten in the dictionary.
		/// </summary>
		public void AddGroup(Group entity)
		{
			Group item;
			var lockTaken = false;
			try
			{ 
				// The lock is on the GroupBag instance, so two calls block each other only while
				// they see the same bag.
				System.Threading.Monitor.Enter(GroupBag, ref lockTaken);
				if (!GroupsByKey.TryGetValue(entity.EntityKey, out item) || item.IsDeleted)
				{
					// Added to the bag first; a deleted entry it replaces remains in the bag.
					GroupBag.Add(entity);
					GroupsByKey.AddOrUpdate(entity.EntityKey, entity, (k, v) => entity);
				}
			}
			finally
			{
				if (lockTaken) System.Threading.Monitor.Exit(GroupBag);
			}
		}

		/// <summary>
		/// Plain lazily created bag for TableRecord03.
		/// </summary>
		public System.Collections.Concurrent.ConcurrentBag<TableRecord03> Tags
		{
			get
			{
				if(TagsBag == null)
					TagsBag = new System.Collections.Concurrent.ConcurrentBag<TableRecord03>();
				return TagsBag; 
			}
		}
		
		/// <summary>
		/// Wraps GetTable with no merge step.
		/// </summary>
		public System.Data.Linq.Table<TableRecord03> TagTable
		{
			get
			{
				return this.GetTable<TableRecord03>();
			}
		}

		/// <summary>
		/// Same load-once pattern as Folders, using VolumeLock, VolumeLoaded and
		/// LoadTableRecord04s.
		/// </summary>
		public System.Collections.Concurrent.ConcurrentBag<EntityItem06> Volumes
		{
			get
			{
				if ((VolumeLoaded == false))
				{
					var lockTaken = false;
					try
					{
						System.Threading.Monitor.Enter(VolumeLock, ref lockTaken);
						// Inside the lock; a thread that waited returns the bag already loaded by
						// another thread.
						if (VolumeLoaded) return VolumeBag;
						// Set before loading, so a nested read of Volumes on the same thread
						// returns at once. If loading throws, the flag stays true and later reads
						// do not retry.
						VolumeLoaded = true;
						// LoadTableRecord04s receives the VolumeBag instance current at this
						// moment.
						this.LoadTableRecord04s(VolumeBag);
					}
					finally
					{
						if (lockTaken) System.Threading.Monitor.Exit(VolumeLock);
					}
				}
				return VolumeBag;
			}
			set
			{
				var lockTaken = false;
				try
				{
					System.Threading.Monitor.Enter(VolumeLock, ref lockTaken);
					if ((value == null))
					{
						// A null value with VolumeLoaded false leaves everything as it is.
						if (VolumeLoaded)
						{
							VolumeLoaded = false;
							VolumeBag = new System.Collections.Concurrent.ConcurrentBag<EntityItem06>();
							// With the flag cleared and a new empty bag, the next read of Volumes
							// loads again.
							VolumesByKey = new System.Collections.Concurrent.ConcurrentDictionary<string, EntityItem06>();
						}
					}
					else
					{
						VolumeBag = value;
						// VolumeMerged is only ever set to true in this file, so the merge runs at
						// most once per context.
						if ((VolumeMerged == false))
						{
							VolumeMerged = true;
							// Passed by ref, so MergeTableRecord04s can swap the VolumeBag field for
							// another instance.
							MergeTableRecord04s(ref VolumeBag);
						}
					}
				}
				finally
				{
					if (lockTaken) System.Threading.Monitor.Exit(VolumeLock);
				}
			}
		}
		
		/// <summary>
		/// Adds a volume unless a live entry with the same EntityKey exists. The bag and the
		/// dictionary change together under the bag's lock.
		/// </summary>
		public void AddVolume(EntityItem06 entity)
		{
			EntityItem06 item;
			var lockTaken = false;
			try
			{ 
				// Locks the current VolumeBag instance, not VolumeLock.
				System.Threading.Monitor.Enter(VolumeBag, ref lockTaken);
				// Example: adding key "v1" twice keeps only the first while it is live. Once it
				// has IsDeleted set, a new "v1" is added.
				if (!VolumesByKey.TryGetValue(entity.EntityKey, out item) || item.IsDeleted)
				{
					VolumeBag.Add(entity);
					VolumesByKey.AddOrUpdate(entity.EntityKey, entity, (k, v) => entity);
				}
			}
			finally
			{
				if (lockTaken) System.Threading.Monitor.Exit(VolumeBag);
			}
		}

		/// <summary>
		/// Lazily created bag for TableRecord05; no key dictionary is kept for it here.
		/// </summary>
		public System.Collections.Concurrent.ConcurrentBag<TableRecord05> VolumeMounts
		{
			get
			{
				if(VolumeMountBag == null)
					VolumeMountBag = new System.Collections.Concurrent.ConcurrentBag<TableRecord05>();
				return VolumeMountBag; 
			}
		}
		
		/// <summary>
		/// Returns the volume mount table and runs MergeTableRecord04s on it once per context, on first
		/// access.
		/// </summary>
		public System.Data.Linq.Table<TableRecord05> VolumeMountTable
		{
			get
			{
				// Gets the context's table for TableRecord05.
				var items = this.GetTable<TableRecord05>();
				if ((VolumeTableMerged == false))
				{
					// Set before merging, so a nested read during MergeTableRecord04s returns the
					// table without a second merge.
					VolumeTableMerged = true;
					MergeTableRecord04s(items);
				}
				return items;
			}
		}

		/// <summary>
		/// The first read only sets RoleBagLoaded. Roles have no key dictionary, so a reset replaces
		/// just the bag.
		/// </summary>
		public System.Collections.Concurrent.ConcurrentBag<QueryRow61> Roles
		{
			get
			{
				if ((RoleBagLoaded == false))
				{
					var lockTaken = false;
					try
					{
						System.Threading.Monitor.Enter(RoleLock, ref lockTaken);
						// Only sets the flag, so a later null assignment resets RoleBag.
						RoleBagLoaded = true;
					}
					finally
					{
						if (lockTaken) System.Threading.Monitor.Exit(RoleLock);
					}
				}
				// Returns RoleBag without creating one if it is null.
				return RoleBag;
			}
			set
			{
				var lockTaken = false;
				try
				{
					System.Threading.Monitor.Enter(RoleLock, ref lockTaken);
					if ((value == null))
					{
						if (RoleBagLoaded)
						{
							RoleBagLoaded = false;
							// Only the bag is replaced; Roles has no key dictionary to reset.
							RoleBag = new System.Collections.Concurrent.ConcurrentBag<QueryRow61>();
						}
					}
					else
					{
						// Any non-null value is installed as it is, with no merge step.
						RoleBag = value;
					}
				}
				finally
				{
					if (lockTaken) System.Threading.Monitor.Exit(RoleLock);
				}
			}
		}
		
		/// <summary>
		/// Adds the role only if an equal one is not already in the bag. There is no key dictionary
		/// or IsDeleted check: equality decides.
		/// </summary>
		public void AddRoleIfMissing(QueryRow61 entity)
		{
			var lockTaken = false;
			try
			{ 
				// Holding the bag's monitor keeps the check and the add together for callers that
				// lock the same bag.
				System.Threading.Monitor.Enter(RoleBag, ref lockTaken);
				// Contains walks the bag using the element type's default equality, so whether two
				// distinct objects count as the same depends on QueryRow61's Equals. The cost
				// grows with the bag size.
				if (!RoleBag.Contains(entity))
					RoleBag.Add(entity);
			}
			finally
			{
				if (lockTaken) System.Threading.Monitor.Exit(RoleBag);
			}
		}



		/// <summary>
		/// Lazily created, empty audit bag; AuditLogTable is the database side.
		/// </summary>
		public System.Collections.Concurrent.ConcurrentBag<AuditLog> AuditLogs
		{
			get
			{
				if(AuditBag == null)
					AuditBag = new System.Collections.Concurrent.ConcurrentBag<AuditLog>();
				return AuditBag; 
			}
		}
		
		/// <summary>
		/// Returns the context's table for AuditLog on each read.
		/// </summary>
		public System.Data.Linq.Table<AuditLog> AuditLogTable
		{
			get
			{
				return this.GetTable<AuditLog>();
			}
		}

		/// <summary>
		/// Static fields are shared by every instance of this context. Every CompiledQuery field is
		/// initialised to null here.
		/// </summary>
		private static EntityRecord001 CompiledQuery001 = null;
		private static EntityRecord002 CompiledQuery002 = null;
		private static ListValidatingHandler CompiledQuery003 = null;
		private static ListChangingHandler CompiledQuery004 = null;
		private static EntityRecord005 CompiledQuery005 = null;
		private static EntityRecord006 CompiledQuery006 = null;
		private static EntityRecord007 CompiledQuery007 = null;
		private static BatchHandler03 CompiledQuery008 = null;
		private static ListBroadcastingHandler CompiledQuery009 = null;
		private static RefListUpdatingHandler CompiledQuery010 = null;
		private static EntityRecord011 CompiledQuery011 = null;
		private static EntityHandler15 CompiledQuery012 = null;
		private static ListAuditingHandler CompiledQuery013 = null;
		private static ListSplittingHandler CompiledQuery014 = null;
		private static EntityRecord015 CompiledQuery015 = null;
		private static EntityHandler14 CompiledQuery016 = null;
		private static EntityRecord017 CompiledQuery017 = null;
		private static ListMirroringHandler CompiledQuery018 = null;
		private static ListBridgingHandler CompiledQuery019 = null;
		private static RefBatchHandler05 CompiledQuery020 = null;
		private static EntityRecord021 CompiledQuery021 = null;
		private static EntityHandler08 CompiledQuery022 = null;
		private static BatchHandler01 CompiledQuery023 = null;
		private static BatchHandler17 CompiledQuery024 = null;
		private static RefBatchHandler01 CompiledQuery025 = null;
		private static ContextEventHandler03 CompiledQuery026 = null;
		private static EntityHandler12 CompiledQuery027 = null;
		private static ListEnrichingHandler CompiledQuery028 = null;
		private static ListRemovingHandler CompiledQuery029 = null;
		private static RefListHydratingHandler CompiledQuery030 = null;
		private static EntityHandler01 CompiledQuery031 = null;
		private static ContextEventHandler09 CompiledQuery032 = null;
		private static ContextEventHandler16 CompiledQuery039 = null;
		private static ContextEventHandler17 CompiledQuery040 = null;
		private static EntityHandler26 CompiledQuery047 = null;
		private static EntityHandler09 CompiledQuery048 = null;
		private static BatchHandler08 CompiledQuery049 = null;
		private static BatchHandler18 CompiledQuery050 = null;
		private static RefListBatchingHandler CompiledQuery051 = null;
		private static EntityHandler04 CompiledQuery052 = null;
		private static ContextEventHandler30 CompiledQuery053 = null;
		private static ListRefreshingHandler CompiledQuery054 = null;
		private static ListSequencingHandler CompiledQuery055 = null;
		private static RefListSavingHandler CompiledQuery056 = null;
		private static EntityHandler16 CompiledQuery057 = null;
		private static ContextEventHandler35 CompiledQuery058 = null;
		private static ContextEventHandler42 CompiledQuery065 = null;
		private static ConfigurationChangedHandler CompiledQuery066 = null;
		private static ListQueueingHandler CompiledQuery067 = null;
		private static BatchHandler16 CompiledQuery068 = null;
		private static RefListCompensatingHandler CompiledQuery069 = null;
		private static EntityRecord070 CompiledQuery070 = null;
		private static DirectoryCreatedHandler CompiledQuery071 = null;
		private static BatchHandler14 CompiledQuery072 = null;
		private static BatchHandler21 CompiledQuery073 = null;
		private static RefListChangedHandler CompiledQuery074 = null;
		private static EntityRecord075 CompiledQuery075 = null;
		private static EntityRecord076 CompiledQuery076 = null;
		private static ListJoiningHandler CompiledQuery077 = null;
		private static ListRollbackHandler CompiledQuery078 = null;
		private static RefListChangingHandler CompiledQuery079 = null;
		private static EntityRecord080 CompiledQuery080 = null;
		private static EntityRecord081 CompiledQuery081 = null;
		private static ListGroupingHandler CompiledQuery082 = null;
		private static ListPersistingHandler CompiledQuery083 = null;
		private static RefListPersistingHandler CompiledQuery084 = null;
		private static BackupFailedHandler CompiledQuery085 = null;
		private static EntityHandler06 CompiledQuery086 = null;
		private static BatchHandler11 CompiledQuery087 = null;
		private static ListRetryingHandler CompiledQuery088 = null;
		private static RefListSnapshotHandler CompiledQuery089 = null;
		private static EntityRecord090 CompiledQuery090 = null;
		private static EntityHandler18 CompiledQuery091 = null;
		private static ListSynchronizingHandler CompiledQuery092 = null;
		private static ListThrottlingHandler CompiledQuery093 = null;
		private static RefListWatchingHandler CompiledQuery094 = null;
		private static EntityRecord095 CompiledQuery095 = null;
		private static EntityRecord096 CompiledQuery096 = null;
		private static ListInsertingHandler CompiledQuery097 = null;
		private static BatchHandler09 CompiledQuery098 = null;
		private static RefBatchHandler02 CompiledQuery099 = null;
		private static EntityRecord100 CompiledQuery100 = null;
		private static EntityRecord101 CompiledQuery101 = null;
		private static BatchHandler22 CompiledQuery102 = null;
		private static ListSavingHandler CompiledQuery103 = null;
		private static RefListCopyingHandler CompiledQuery104 = null;
		private static ChecksumVerifiedHandler CompiledQuery105 = null;
		private static EntityRecord106 CompiledQuery106 = null;
		private static BatchHandler06 CompiledQuery107 = null;
		/// <summary>
		/// Null on start like the fields above. Anything that uses them must assign them first.
		/// </summary>
		private static EntityRecord150 CompiledQuery150 = null;
		private static EntityRecord151 CompiledQuery151 = null;
		private static ListSnapshotHandler CompiledQuery152 = null;
		private static BatchHandler20 CompiledQuery153 = null;
		private static RefBatchHandler06 CompiledQuery154 = null;
		private static EntityRecord155 CompiledQuery155 = null;
		private static EntityRecord156 CompiledQuery156 = null;
		private static ListReconcilingHandler CompiledQuery157 = null;
		private static EntityRecord158 CompiledQuery158 = null;
		private static RefListMirroringHandler CompiledQuery159 = null;
		private static EntityHandler20 CompiledQuery160 = null;
		private static EntityRecord161 CompiledQuery161 = null;
		private static ListAllocatingHandler CompiledQuery162 = null;
		private static ListMappingHandler CompiledQuery163 = null;
		private static RefListInsertingHandler CompiledQuery164 = null;
		private static DeviceChangedHandler CompiledQuery165 = null;
		private static EntityRecord166 CompiledQuery166 = null;
		private static ListDeletingHandler CompiledQuery167 = null;
		private static ListNotifyingHandler CompiledQuery168 = null;
		private static RefBatchHandler03 CompiledQuery169 = null;
		private static EntityRecord170 CompiledQuery170 = null;
		private static BucketChangedHandler CompiledQuery171 = null;
		private static ListStreamingHandler CompiledQuery172 = null;
		private static ListFilteringHandler CompiledQuery173 = null;
		private static RefListGroupingHandler CompiledQuery174 = null;
		private static EntityRecord175 CompiledQuery175 = null;
		private static EntityHandler03 CompiledQuery176 = null;
		private static ListRankingHandler CompiledQuery177 = null;
		private static BatchHandler05 CompiledQuery178 = null;
		private static RefListForwardingHandler CompiledQuery179 = null;
		private static EntityRecord180 CompiledQuery180 = null;
		private static MediaStreamChangedHandler CompiledQuery181 = null;
		private static ListCachingHandler CompiledQuery182 = null;
		private static ListScheduledHandler CompiledQuery183 = null;
		private static RefListPagingHandler CompiledQuery184 = null;
		private static BlockChangedHandler CompiledQuery185 = null;
		private static EntityHandler02 CompiledQuery186 = null;
		private static EntityRecord187 CompiledQuery187 = null;
		private static ListRelatingHandler CompiledQuery188 = null;
		private static RefBatchHandler11 CompiledQuery189 = null;
		private static DriverChangedHandler CompiledQuery190 = null;
		private static EntityRecord191 CompiledQuery191 = null;
		private static EntityRecord234 CompiledQuery234 = null;
		private static ListIndexingHandler CompiledQuery235 = null;
		private static EntityRecord236 CompiledQuery236 = null;
		private static RefBatchHandler08 CompiledQuery237 = null;
		private static EntityRecord238 CompiledQuery238 = null;
		private static EntityRecord239 CompiledQuery239 = null;
		private static ListScoringHandler CompiledQuery240 = null;
		private static ListProjectingHandler CompiledQuery241 = null;
		private static RefListLoadingHandler CompiledQuery242 = null;
		private static EntityRecord243 CompiledQuery243 = null;
		private static EntityRecord244 CompiledQuery244 = null;
		private static BatchHandler15 CompiledQuery245 = null;
		private static ListRoutingHandler CompiledQuery246 = null;
		private static RefListLockingHandler CompiledQuery247 = null;
		private static EntityRecord248 CompiledQuery248 = null;
		private static EntityHandler25 CompiledQuery249 = null;
		private static ListRecordingHandler CompiledQuery250 = null;
		private static AttributesChangedHandler CompiledQuery251 = null;
		private static RefListRecordingHandler CompiledQuery252 = null;
		private static ContentChangedHandler CompiledQuery253 = null;
		private static EntityRecord254 CompiledQuery254 = null;
		private static EntityRecord255 CompiledQuery255 = null;
		private static ListDistinctHandler CompiledQuery256 = null;
		private static RefListJoiningHandler CompiledQuery257 = null;
		private static EntityHandler22 CompiledQuery258 = null;
		private static EntityRecord259 CompiledQuery259 = null;
		private static ListAddingHandler CompiledQuery260 = null;
		private static ListRestoringHandler CompiledQuery261 = null;
		private static RefListArchivingHandler CompiledQuery262 = null;
		private static EntityRecord263 CompiledQuery263 = null;
		private static EntityRecord264 CompiledQuery264 = null;
		private static ListSortingHandler CompiledQuery265 = null;
		private static EntityRecord266 CompiledQuery266 = null;
		private static RefListAuditingHandler CompiledQuery267 = null;
		private static EntityRecord268 CompiledQuery268 = null;
		private static EntityRecord269 CompiledQuery269 = null;
		private static BatchHandler07 CompiledQuery270 = null;
		private static BatchHandler04 CompiledQuery271 = null;
		private static RefListRoutingHandler CompiledQuery272 = null;
		private static EntityHandler24 CompiledQuery273 = null;
		private static CommandExecutedHandler CompiledQuery274 = null;
		private static EntityHandler05 CompiledQuery281 = null;
		private static EntityRecord282 CompiledQuery282 = null;
		private static BatchHandler12 CompiledQuery283 = null;
		private static BatchHandler13 CompiledQuery284 = null;
		private static RefListDeduplicatingHandler CompiledQuery285 = null;
		private static IdentityMapChangedHandler CompiledQuery286 = null;
		private static EntityHandler10 CompiledQuery287 = null;
		private static BatchHandler19 CompiledQuery288 = null;
		private static ListHydratingHandler CompiledQuery289 = null;
		private static RefListDispatchingHandler CompiledQuery290 = null;
		private static ArchiveChangedHandler CompiledQuery291 = null;
		private static EntityRecord292 CompiledQuery292 = null;
		private static EntityRecord299 CompiledQuery299 = null;
		private static EntityHandler19 CompiledQuery300 = null;
		private static BatchHandler23 CompiledQuery301 = null;
		private static ListArchivingHandler CompiledQuery302 = null;
		private static RefBatchHandler09 CompiledQuery303 = null;
		private static EntityRecord304 CompiledQuery304 = null;
		private static EntityRecord305 CompiledQuery305 = null;
		private static ListCopyingHandler CompiledQuery306 = null;


		/// <summary>
		/// AttributeMappingSource reads the table and column mapping from attributes on the entity
		/// classes. Being static, one mapping source is shared by every context instance.
		/// </summary>
		static System.Data.Linq.Mapping.MappingSource mappingSource = new System.Data.Linq.Mapping.AttributeMappingSource();
		/// <summary>
		/// Public and static, so one lock object is shared by all contexts and by any outside code
		/// that locks it. Nothing in this file locks it.
		/// </summary>
		public static object SyncRoot = new object();
	}
	#pragma warning restore 1591
}
