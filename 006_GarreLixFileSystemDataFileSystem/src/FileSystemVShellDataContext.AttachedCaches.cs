/*
 * Keeps in-memory record caches next to the LINQ to SQL tables of this data context. Plain caches
 * are bags created on first read, each beside a Table accessor that fetches its mapped table from
 * the DataContext. Load-flagged caches pair a bag with an index dictionary, a lock object and a
 * flag, and most have an Attach method. An Attach method adds a record under a lock on the current
 * bag and indexes it by key, but only when the key is new or its indexed record is marked deleted.
 * Assigning null to a flagged cache clears its bag and index only after a read has set the flag,
 * while assigning a bag replaces only the bag. UserCache and ChangeCache also fill themselves on
 * first read and run a one-time merge on their first assignment, and GroupTable and DeviceTable
 * each merge their table once on first read.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Linq.Expressions;
	using System.Collections.Concurrent;

    public partial class FileSystemVShellDataContext : System.Data.Linq.DataContext
    {
        /// <summary>
        /// Adds a file record unless a live record with the same FileId is already indexed. Trace:
        /// FileId 7 is absent, so the record goes into fileItems and fileIndex. A second record
        /// with FileId 7 is then skipped while the first is not deleted. Once the first has
        /// IsDeleted set, the next one is added, and the bag then holds both, since nothing here
        /// removes the old entry.
        /// </summary>
        public void AttachFileRecord(FileDataStream entity)
        {
            // The scope object carries the incoming entity for the update delegate passed to
            // AddOrUpdate below.
            AttachItemScope scope = new AttachItemScope();
            scope.Entity = entity;
            // Holding the bag's lock makes the index lookup, the bag add and the index write one
            // step for every caller that locks the same bag. Two threads attaching the same FileId
            // therefore cannot both pass the check.
            lock (fileItems)
            {
                FileDataStream existing;
                // The record is accepted when the key is missing or the indexed record is marked
                // deleted. A live record under the key turns the call into a no-op and raises no
                // error.
                if (!fileIndex.TryGetValue(entity.FileId, out existing) || existing.IsDeleted)
                {
                    fileItems.Add(entity);
                    // When the key is absent the entity is stored as it is. When a deleted record
                    // sits under the key, KeepEntity18 receives the key and that existing value,
                    // and its result becomes the indexed value.
                    fileIndex.AddOrUpdate(entity.FileId, entity, scope.KeepEntity18);
                }
            }
        }

        /// <summary>
        /// A plain bag with no index, lock or load flag. It is created on the first read and kept
        /// for the life of the context, and nothing in this class empties or replaces it.
        /// </summary>
        public ConcurrentBag<FileNodeDataStream> FolderCache
        {
            get
            {
                if (folderCache == null)
                    folderCache = new ConcurrentBag<FileNodeDataStream>();
                return folderCache;
            }
        }

        /// <summary>
        /// Each read asks the DataContext for the mapped table of folder nodes. Unlike GroupTable
        /// and DeviceTable, no merge step runs.
        /// </summary>
        public Table<FileNodeDataStream> FolderTable
        {
            get
            {
                return this.GetTable<FileNodeDataStream>();
            }
        }

        /// <summary>
        /// A load-flagged cache kept in shareItems with the index shareIndex. The getter loads
        /// nothing: it only records that a read happened, and that flag is what lets a later null
        /// assignment reset the cache.
        /// </summary>
        public ConcurrentBag<EntityItem08> ShareCache
        {
            get
            {
                if (!shareLoaded)
                {
                    lock (shareLock)
                    {
                        shareLoaded = true;
                    }
                }
                // Returns whichever bag the setter last stored. A caller that kept an earlier
                // reference goes on reading the bag that was replaced.
                return shareItems;
            }
            set
            {
                lock (shareLock)
                {
                    // Writes are serialized on shareLock. A null value means clear, and any other
                    // value swaps the bag in.
                    if (value == null)
                    {
                        // A null assignment before any read finds shareLoaded false and changes
                        // nothing, so the old bag and index stay. After a read, it clears both and
                        // lowers the flag again.
                        if (shareLoaded)
                        {
                            shareLoaded = false;
                            // The index is replaced together with the bag. Otherwise
                            // AttachShareRecord would keep rejecting keys whose records went away
                            // with the old bag.
                            shareItems = new ConcurrentBag<EntityItem08>();
                            shareIndex = new ConcurrentDictionary<string, EntityItem08>();
                        }
                    }
                    else
                    {
                        // Only the bag is swapped, and shareIndex and shareLoaded keep their
                        // values. Keys indexed earlier therefore still stop records with those
                        // keys from being attached to the new bag.
                        shareItems = value;
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same rules as AttachFileRecord, keyed by EntityKey and guarded by locking the
        /// current shareItems bag.
        /// </summary>
        public void AttachShareRecord(EntityItem08 entity)
        {
            AttachShareScope scope = new AttachShareScope();
            scope.Value = entity;
            // The lock is taken on the bag instance held in shareItems at the moment of the call.
            // After the setter swaps the bag, later callers lock the new bag object instead.
            lock (shareItems)
            {
                EntityItem08 existing;
                if (!shareIndex.TryGetValue(entity.EntityKey, out existing) || existing.IsDeleted)
                {
                    shareItems.Add(entity);
                    // The scope's Resolve delegate picks the stored value only when a deleted
                    // record already sits under the key. For a new key the entity itself is
                    // indexed.
                    shareIndex.AddOrUpdate(entity.EntityKey, entity, scope.Resolve);
                }
            }
        }

        /// <summary>
        /// The same plain pattern as FolderCache, here for FileNote records.
        /// </summary>
        public ConcurrentBag<FileNote> LinkCache
        {
            get
            {
                if (linkCache == null)
                    linkCache = new ConcurrentBag<FileNote>();
                return linkCache;
            }
        }

        /// <summary>
        /// The mapped table for FileNote rows, fetched from the DataContext on every read.
        /// </summary>
        public Table<FileNote> LinkTable
        {
            get
            {
                return this.GetTable<FileNote>();
            }
        }

        /// <summary>
        /// Unlike most caches here, the first read fills the bag through LoadGroupRecords while
        /// holding userLock.
        /// </summary>
        public ConcurrentBag<QueryRow41> UserCache
        {
            get
            {
                // Fast path: once userLoaded is set, reads skip the lock and return the bag
                // directly.
                if (!userLoaded)
                {
                    lock (userLock)
                    {
                        // Second check under the lock. A thread that waited while another thread
                        // ran the load returns here and does not load the bag a second time.
                        if (userLoaded) return userItems;
                        // The flag is raised before LoadGroupRecords runs. A read of UserCache
                        // made from inside that call on the same thread re-enters the held lock,
                        // hits the early return and does not start another load.
                        userLoaded = true;
                        LoadGroupRecords(userItems);
                    }
                }
                return userItems;
            }
            // A null assignment clears the bag and index only after a read has loaded them. The
            // next read then sees userLoaded false and runs LoadGroupRecords again into the new
            // empty bag.
            set
            {
                lock (userLock)
                {
                    if (value == null)
                    {
                        if (userLoaded)
                        {
                            userLoaded = false;
                            userItems = new ConcurrentBag<QueryRow41>();
                            userIndex = new ConcurrentDictionary<string, QueryRow41>();
                        }
                    }
                    else
                    {
                        userItems = value;
                        // userMerged is never lowered here, not even by a null reset.
                        // MergeGroupRecords therefore runs for the first non-null assignment only,
                        // and later assigned bags are stored without it.
                        if (!userMerged)
                        {
                            userMerged = true;
                            // The merge works on QueryRow41Bag, passed by reference, and not on
                            // the bag just assigned to userItems. Because the argument is ref, the
                            // call may replace what that member holds.
                            MergeGroupRecords(ref QueryRow41Bag);
                        }
                    }
                }
            }
        }

        public void AttachUserRecord(QueryRow41 entity)
        {
            AttachUserScope scope = new AttachUserScope();
            scope.Value = entity;
            lock (userItems)
            {
                QueryRow41 existing;
                if (!userIndex.TryGetValue(entity.EntityKey, out existing) || existing.IsDeleted)
                {
                    userItems.Add(entity);
                    userIndex.AddOrUpdate(entity.EntityKey, entity, scope.Resolve);
                }
            }
        }

        /// <summary>
        /// A plain bag for GroupRecord entries, created on the first read.
        /// </summary>
        public ConcurrentBag<GroupRecord> GroupCache
        {
            get
            {
                if (groupCache == null)
                    groupCache = new ConcurrentBag<GroupRecord>();
                return groupCache;
            }
        }

        public Table<GroupRecord> GroupTable
        {
            get
            {
                Table<GroupRecord> table = this.GetTable<GroupRecord>();
                // groupTableMerged is set before MergeGroupRecords runs, so a read of GroupTable
                // made during the merge returns the table without merging again. Every later read
                // returns the table with no merge.
                if (!groupTableMerged)
                {
                    groupTableMerged = true;
                    MergeGroupRecords(table);
                }
                return table;
            }
        }

        /// <summary>
        /// A plain bag for ChangeItem13 entries, created on first read and paired with RoleTable.
        /// </summary>
        public ConcurrentBag<ChangeItem13> RoleCache
        {
            get
            {
                if (roleCache == null)
                    roleCache = new ConcurrentBag<ChangeItem13>();
                return roleCache;
            }
        }

        /// <summary>
        /// Fetched from the DataContext on each read, with no caching of the Table object in this
        /// class.
        /// </summary>
        public Table<ChangeItem13> RoleTable
        {
            get
            {
                return this.GetTable<ChangeItem13>();
            }
        }

        /// <summary>
        /// A plain bag for ChangeItem04 entries. There is no index, so duplicates are not detected
        /// when items are added.
        /// </summary>
        public ConcurrentBag<ChangeItem04> TokenCache
        {
            get
            {
                if (tokenCache == null)
                    tokenCache = new ConcurrentBag<ChangeItem04>();
                return tokenCache;
            }
        }

        public Table<ChangeItem04> TokenTable
        {
            get
            {
                return this.GetTable<ChangeItem04>();
            }
        }

        /// <summary>
        /// A plain bag for RecordType15 entries, paired with SessionTable2 below.
        /// </summary>
        public ConcurrentBag<RecordType15> SessionCache
        {
            get
            {
                if (sessionCache == null)
                    sessionCache = new ConcurrentBag<RecordType15>();
                return sessionCache;
            }
        }

        /// <summary>
        /// Returns the mapped RecordType15 table on every read, with no merge step.
        /// </summary>
        public Table<RecordType15> SessionTable2
        {
            get
            {
                return this.GetTable<RecordType15>();
            }
        }

        /// <summary>
        /// A plain bag for FileWebUrlIE entries, created on the first read.
        /// </summary>
        public ConcurrentBag<FileWebUrlIE> AuditCache
        {
            get
            {
                if (auditCache == null)
                    auditCache = new ConcurrentBag<FileWebUrlIE>();
                return auditCache;
            }
        }

        public Table<FileWebUrlIE> AuditTable
        {
            get
            {
                return this.GetTable<FileWebUrlIE>();
            }
        }

        /// <summary>
        /// The same load flag as ShareCache: quotaLoaded is set on read and checked by the null
        /// reset in the setter.
        /// </summary>
        public ConcurrentBag<QueryRow46> QuotaCache
        {
            get
            {
                if (!quotaLoaded)
                {
                    lock (quotaLock)
                    {
                        quotaLoaded = true;
                    }
                }
                return quotaItems;
            }
            // A null value clears quotaItems and quotaIndex only if a read has happened. A
            // non-null value replaces the bag but keeps the index.
            set
            {
                lock (quotaLock)
                {
                    if (value == null)
                    {
                        if (quotaLoaded)
                        {
                            quotaLoaded = false;
                            quotaItems = new ConcurrentBag<QueryRow46>();
                            quotaIndex = new ConcurrentDictionary<string, QueryRow46>();
                        }
                    }
                    else
                    {
                        quotaItems = value;
                    }
                }
            }
        }

        /// <summary>
        /// The same attach rule applies here, keyed by EntityKey. The other Attach methods below
        /// follow it too, each keyed by its record's EntityKey.
        /// </summary>
        public void AttachQuotaRecord(QueryRow46 entity)
        {
            AttachQuotaScope scope = new AttachQuotaScope();
            scope.Value = entity;
            // Locks the current quotaItems bag, so a bag swapped in by the setter changes which
            // object later callers lock.
            lock (quotaItems)
            {
                QueryRow46 existing;
                if (!quotaIndex.TryGetValue(entity.EntityKey, out existing) || existing.IsDeleted)
                {
                    quotaItems.Add(entity);
                    quotaIndex.AddOrUpdate(entity.EntityKey, entity, scope.Resolve);
                }
            }
        }

        /// <summary>
        /// A plain bag for RecordType19 entries, paired with VersionTable.
        /// </summary>
        public ConcurrentBag<RecordType19> VersionCache
        {
            get
            {
                if (versionCache == null)
                    versionCache = new ConcurrentBag<RecordType19>();
                return versionCache;
            }
        }

        public Table<RecordType19> VersionTable
        {
            get
            {
                return this.GetTable<RecordType19>();
            }
        }

        /// <summary>
        /// A load-flagged cache for Node records, backed by tagItems, tagIndex and tagLock. The
        /// read only sets tagLoaded.
        /// </summary>
        public ConcurrentBag<Node> TagCache
        {
            get
            {
                if (!tagLoaded)
                {
                    lock (tagLock)
                    {
                        tagLoaded = true;
                    }
                }
                return tagItems;
            }
            // Same reset rule: a null before any read leaves tagItems and tagIndex untouched.
            set
            {
                lock (tagLock)
                {
                    if (value == null)
                    {
                        if (tagLoaded)
                        {
                            tagLoaded = false;
                            tagItems = new ConcurrentBag<Node>();
                            tagIndex = new ConcurrentDictionary<string, Node>();
                        }
                    }
                    else
                    {
                        tagItems = value;
                    }
                }
            }
        }

        /// <summary>
        /// Attaches a Node into tagItems, keyed by EntityKey in tagIndex. A live record under the
        /// key makes the call a no-op.
        /// </summary>
        public void AttachTagRecord(Node entity)
        {
            AttachTagScope scope = new AttachTagScope();
            scope.Value = entity;
            lock (tagItems)
            {
                Node existing;
                if (!tagIndex.TryGetValue(entity.EntityKey, out existing) || existing.IsDeleted)
                {
                    tagItems.Add(entity);
                    tagIndex.AddOrUpdate(entity.EntityKey, entity, scope.Resolve);
                }
            }
        }

        /// <summary>
        /// A plain bag for ChangeItem21 entries, paired with LockTable.
        /// </summary>
        public ConcurrentBag<ChangeItem21> LockCache
        {
            get
            {
                if (lockCache == null)
                    lockCache = new ConcurrentBag<ChangeItem21>();
                return lockCache;
            }
        }

        public Table<ChangeItem21> LockTable
        {
            get
            {
                return this.GetTable<ChangeItem21>();
            }
        }

        /// <summary>
        /// A load-flagged cache for ChildRecordSix records. Its flag policyLoaded only gates the
        /// null reset.
        /// </summary>
        public ConcurrentBag<ChildRecordSix> PolicyCache
        {
            get
            {
                if (!policyLoaded)
                {
                    lock (policyLock)
                    {
                        policyLoaded = true;
                    }
                }
                return policyItems;
            }
            // After a read, a null value swaps in an empty bag and an empty index under
            // policyLock. A non-null value replaces the bag only.
            set
            {
                lock (policyLock)
                {
                    if (value == null)
                    {
                        if (policyLoaded)
                        {
                            policyLoaded = false;
                            policyItems = new ConcurrentBag<ChildRecordSix>();
                            policyIndex = new ConcurrentDictionary<string, ChildRecordSix>();
                        }
                    }
                    else
                    {
                        policyItems = value;
                    }
                }
            }
        }

        /// <summary>
        /// Uses policyIndex to decide whether the record is added. A deleted record under the same
        /// key lets the new one in, and the bag keeps both.
        /// </summary>
        public void AttachPolicyRecord(ChildRecordSix entity)
        {
            AttachPolicyScope scope = new AttachPolicyScope();
            scope.Value = entity;
            lock (policyItems)
            {
                ChildRecordSix existing;
                if (!policyIndex.TryGetValue(entity.EntityKey, out existing) || existing.IsDeleted)
                {
                    policyItems.Add(entity);
                    policyIndex.AddOrUpdate(entity.EntityKey, entity, scope.Resolve);
                }
            }
        }

        /// <summary>
        /// A plain bag for LockRecord entries, paired with NotificationTable.
        /// </summary>
        public ConcurrentBag<LockRecord> NotificationCache
        {
            get
            {
                if (notificationCache == null)
                    notificationCache = new ConcurrentBag<LockRecord>();
                return notificationCache;
            }
        }

        public Table<LockRecord> NotificationTable
        {
            get
            {
                return this.GetTable<LockRecord>();
            }
        }

        /// <summary>
        /// A load-flagged cache for MountRecord records, guarded by mountLock for flag changes and
        /// swaps.
        /// </summary>
        public ConcurrentBag<MountRecord> MountCache
        {
            get
            {
                if (!mountLoaded)
                {
                    lock (mountLock)
                    {
                        mountLoaded = true;
                    }
                }
                return mountItems;
            }
            // A null resets mountItems and mountIndex together, but only after a read has set
            // mountLoaded.
            set
            {
                lock (mountLock)
                {
                    if (value == null)
                    {
                        if (mountLoaded)
                        {
                            mountLoaded = false;
                            mountItems = new ConcurrentBag<MountRecord>();
                            mountIndex = new ConcurrentDictionary<string, MountRecord>();
                        }
                    }
                    else
                    {
                        mountItems = value;
                    }
                }
            }
        }

        /// <summary>
        /// Attaches into the bag currently held in mountItems, keyed by EntityKey in mountIndex.
        /// </summary>
        public void AttachMountRecord(MountRecord entity)
        {
            AttachMountScope scope = new AttachMountScope();
            scope.Value = entity;
            lock (mountItems)
            {
                MountRecord existing;
                if (!mountIndex.TryGetValue(entity.EntityKey, out existing) || existing.IsDeleted)
                {
                    mountItems.Add(entity);
                    mountIndex.AddOrUpdate(entity.EntityKey, entity, scope.Resolve);
                }
            }
        }

        /// <summary>
        /// A plain bag for RecordType25 entries, paired with VolumeTable.
        /// </summary>
        public ConcurrentBag<RecordType25> VolumeCache
        {
            get
            {
                if (volumeCache == null)
                    volumeCache = new ConcurrentBag<RecordType25>();
                return volumeCache;
            }
        }

        public Table<RecordType25> VolumeTable
        {
            get
            {
                return this.GetTable<RecordType25>();
            }
        }

        /// <summary>
        /// A load-flagged cache for ChildRecordSeven records, backed by permissionItems and
        /// permissionIndex.
        /// </summary>
        public ConcurrentBag<ChildRecordSeven> PermissionCache
        {
            get
            {
                if (!permissionLoaded)
                {
                    lock (permissionLock)
                    {
                        permissionLoaded = true;
                    }
                }
                return permissionItems;
            }
            // Assigning a non-null bag leaves permissionIndex in place, so previously indexed keys
            // still block attaches.
            set
            {
                lock (permissionLock)
                {
                    if (value == null)
                    {
                        if (permissionLoaded)
                        {
                            permissionLoaded = false;
                            permissionItems = new ConcurrentBag<ChildRecordSeven>();
                            permissionIndex = new ConcurrentDictionary<string, ChildRecordSeven>();
                        }
                    }
                    else
                    {
                        permissionItems = value;
                    }
                }
            }
        }

        /// <summary>
        /// Locks the current permissionItems bag around the index check and the add.
        /// </summary>
        public void AttachPermissionRecord(ChildRecordSeven entity)
        {
            AttachPermissionScope scope = new AttachPermissionScope();
            scope.Value = entity;
            lock (permissionItems)
            {
                ChildRecordSeven existing;
                if (!permissionIndex.TryGetValue(entity.EntityKey, out existing) || existing.IsDeleted)
                {
                    permissionItems.Add(entity);
                    permissionIndex.AddOrUpdate(entity.EntityKey, entity, scope.Resolve);
                }
            }
        }

        /// <summary>
        /// A plain bag for AuditRecord entries, paired with ProfileTable.
        /// </summary>
        public ConcurrentBag<AuditRecord> ProfileCache
        {
            get
            {
                if (profileCache == null)
                    profileCache = new ConcurrentBag<AuditRecord>();
                return profileCache;
            }
        }

        public Table<AuditRecord> ProfileTable
        {
            get
            {
                return this.GetTable<AuditRecord>();
            }
        }

        /// <summary>
        /// A load-flagged cache for ChildRecordEight records, with historyLoaded set on the first
        /// read.
        /// </summary>
        public ConcurrentBag<ChildRecordEight> HistoryCache
        {
            get
            {
                if (!historyLoaded)
                {
                    lock (historyLock)
                    {
                        historyLoaded = true;
                    }
                }
                return historyItems;
            }
            // Under historyLock, a null resets the bag and index if loaded, and any other value
            // replaces the bag.
            set
            {
                lock (historyLock)
                {
                    if (value == null)
                    {
                        if (historyLoaded)
                        {
                            historyLoaded = false;
                            historyItems = new ConcurrentBag<ChildRecordEight>();
                            historyIndex = new ConcurrentDictionary<string, ChildRecordEight>();
                        }
                    }
                    else
                    {
                        historyItems = value;
                    }
                }
            }
        }

        /// <summary>
        /// Keyed by EntityKey in historyIndex. The record is skipped when a live record already
        /// holds the key.
        /// </summary>
        public void AttachHistoryRecord(ChildRecordEight entity)
        {
            AttachHistoryScope scope = new AttachHistoryScope();
            scope.Value = entity;
            lock (historyItems)
            {
                ChildRecordEight existing;
                if (!historyIndex.TryGetValue(entity.EntityKey, out existing) || existing.IsDeleted)
                {
                    historyItems.Add(entity);
                    historyIndex.AddOrUpdate(entity.EntityKey, entity, scope.Resolve);
                }
            }
        }

        /// <summary>
        /// A plain bag for NoteRecord entries, paired with ChunkTable.
        /// </summary>
        public ConcurrentBag<NoteRecord> ChunkCache
        {
            get
            {
                if (chunkCache == null)
                    chunkCache = new ConcurrentBag<NoteRecord>();
                return chunkCache;
            }
        }

        public Table<NoteRecord> ChunkTable
        {
            get
            {
                return this.GetTable<NoteRecord>();
            }
        }

        /// <summary>
        /// A load-flagged cache for BlockRecord records. Reading only marks blockLoaded and returns
        /// blockItems.
        /// </summary>
        public ConcurrentBag<BlockRecord> BlockCache
        {
            get
            {
                if (!blockLoaded)
                {
                    lock (blockLock)
                    {
                        blockLoaded = true;
                    }
                }
                return blockItems;
            }
            // A null before any read does nothing. After a read, it gives blockItems and
            // blockIndex fresh empty instances.
            set
            {
                lock (blockLock)
                {
                    if (value == null)
                    {
                        if (blockLoaded)
                        {
                            blockLoaded = false;
                            blockItems = new ConcurrentBag<BlockRecord>();
                            blockIndex = new ConcurrentDictionary<string, BlockRecord>();
                        }
                    }
                    else
                    {
                        blockItems = value;
                    }
                }
            }
        }

        /// <summary>
        /// Attaches into blockItems under that bag's lock, keyed by EntityKey in blockIndex.
        /// </summary>
        public void AttachBlockRecord(BlockRecord entity)
        {
            AttachBlockScope scope = new AttachBlockScope();
            scope.Value = entity;
            lock (blockItems)
            {
                BlockRecord existing;
                if (!blockIndex.TryGetValue(entity.EntityKey, out existing) || existing.IsDeleted)
                {
                    blockItems.Add(entity);
                    blockIndex.AddOrUpdate(entity.EntityKey, entity, scope.Resolve);
                }
            }
        }

        /// <summary>
        /// A plain bag for ChangeItem11 entries, paired with SnapshotTable.
        /// </summary>
        public ConcurrentBag<ChangeItem11> SnapshotCache
        {
            get
            {
                if (snapshotCache == null)
                    snapshotCache = new ConcurrentBag<ChangeItem11>();
                return snapshotCache;
            }
        }

        public Table<ChangeItem11> SnapshotTable
        {
            get
            {
                return this.GetTable<ChangeItem11>();
            }
        }

        /// <summary>
        /// Loads lazily on first read like UserCache, through LoadDeviceRecords under changeLock.
        /// </summary>
        public ConcurrentBag<FolderRoot2> ChangeCache
        {
            get
            {
                if (!changeLoaded)
                {
                    lock (changeLock)
                    {
                        // Re-checked under changeLock, so a thread that blocked during another
                        // thread's load returns the bag without loading it again.
                        if (changeLoaded) return changeItems;
                        changeLoaded = true;
                        // changeLoaded is already true at this point, so a read of ChangeCache on
                        // the same thread during LoadDeviceRecords takes the early return above.
                        LoadDeviceRecords(changeItems);
                    }
                }
                return changeItems;
            }
            set
            {
                lock (changeLock)
                {
                    // A null clears the bag and index only if loaded. The next read then runs
                    // LoadDeviceRecords again into the new empty bag.
                    if (value == null)
                    {
                        if (changeLoaded)
                        {
                            changeLoaded = false;
                            changeItems = new ConcurrentBag<FolderRoot2>();
                            changeIndex = new ConcurrentDictionary<string, FolderRoot2>();
                        }
                    }
                    else
                    {
                        changeItems = value;
                        // Merged once only. changeMerged outlives null resets, so only the first
                        // assigned bag goes through MergeDeviceRecords.
                        if (!changeMerged)
                        {
                            changeMerged = true;
                            // Works on ChangeRecordBag by reference rather than on the bag just
                            // assigned to changeItems.
                            MergeDeviceRecords(ref ChangeRecordBag);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads changeItems directly instead of going through ChangeCache, so no load is
        /// triggered. A record attached before the first read sits in the bag that
        /// LoadDeviceRecords later fills.
        /// </summary>
        public void AttachChangeRecord(FolderRoot2 entity)
        {
            AttachChangeScope scope = new AttachChangeScope();
            scope.Value = entity;
            lock (changeItems)
            {
                FolderRoot2 existing;
                if (!changeIndex.TryGetValue(entity.EntityKey, out existing) || existing.IsDeleted)
                {
                    changeItems.Add(entity);
                    changeIndex.AddOrUpdate(entity.EntityKey, entity, scope.Resolve);
                }
            }
        }

        /// <summary>
        /// A plain bag for DeviceRecord entries, created on the first read.
        /// </summary>
        public ConcurrentBag<DeviceRecord> DeviceCache
        {
            get
            {
                if (deviceCache == null)
                    deviceCache = new ConcurrentBag<DeviceRecord>();
                return deviceCache;
            }
        }

        public Table<DeviceRecord> DeviceTable
        {
            get
            {
                Table<DeviceRecord> table = this.GetTable<DeviceRecord>();
                // As in GroupTable, the flag is raised before the merge, so only the first read
                // passes the table to MergeDeviceRecords.
                if (!deviceTableMerged)
                {
                    deviceTableMerged = true;
                    MergeDeviceRecords(table);
                }
                return table;
            }
        }

        /// <summary>
        /// A load-flagged cache for ChangeItem17 records, with configLoaded gating the null reset.
        /// </summary>
        public ConcurrentBag<ChangeItem17> ConfigCache
        {
            get
            {
                if (!configLoaded)
                {
                    lock (configLock)
                    {
                        configLoaded = true;
                    }
                }
                return configItems;
            }
            // Under configLock, a null resets configItems and configIndex after a read. Any other
            // value replaces configItems only.
            set
            {
                lock (configLock)
                {
                    if (value == null)
                    {
                        if (configLoaded)
                        {
                            configLoaded = false;
                            configItems = new ConcurrentBag<ChangeItem17>();
                            configIndex = new ConcurrentDictionary<string, ChangeItem17>();
                        }
                    }
                    else
                    {
                        configItems = value;
                    }
                }
            }
        }

        /// <summary>
        /// Keyed by EntityKey in configIndex, and locked on the current configItems bag.
        /// </summary>
        public void AttachConfigRecord(ChangeItem17 entity)
        {
            AttachConfigScope scope = new AttachConfigScope();
            scope.Value = entity;
            lock (configItems)
            {
                ChangeItem17 existing;
                if (!configIndex.TryGetValue(entity.EntityKey, out existing) || existing.IsDeleted)
                {
                    configItems.Add(entity);
                    configIndex.AddOrUpdate(entity.EntityKey, entity, scope.Resolve);
                }
            }
        }

        /// <summary>
        /// A plain bag for ChangeItem16 entries, paired with StreamTable.
        /// </summary>
        public ConcurrentBag<ChangeItem16> StreamCache
        {
            get
            {
                if (streamCache == null)
                    streamCache = new ConcurrentBag<ChangeItem16>();
                return streamCache;
            }
        }

        public Table<ChangeItem16> StreamTable
        {
            get
            {
                return this.GetTable<ChangeItem16>();
            }
        }

        /// <summary>
        /// Unlike the other flagged caches, this one stores into CachedPageBag with the index
        /// CachedPages, and no Attach method here writes to them.
        /// </summary>
        public ConcurrentBag<CachedPage> CommentCache
        {
            get
            {
                if (!commentLoaded)
                {
                    lock (commentLock)
                    {
                        commentLoaded = true;
                    }
                }
                // Returns CachedPageBag itself, so a bag assigned through this setter and
                // CachedPageBag are always the same object.
                return CachedPageBag;
            }
            set
            {
                lock (commentLock)
                {
                    if (value == null)
                    {
                        if (commentLoaded)
                        {
                            commentLoaded = false;
                            CachedPageBag = new ConcurrentBag<CachedPage>();
                            // The null reset also replaces CachedPages, so any code reading that
                            // index finds it empty after the reset.
                            CachedPages = new ConcurrentDictionary<string, CachedPage>();
                        }
                    }
                    else
                    {
                        CachedPageBag = value;
                    }
                }
            }
        }
    }
}
