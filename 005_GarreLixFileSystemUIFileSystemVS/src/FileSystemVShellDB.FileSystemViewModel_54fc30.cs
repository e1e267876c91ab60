/*
 * Exposes one file-system entry to WPF as a dependency object. Its scalar properties either read
 * through to a backing data record or fall back to dependency-property storage, and every access
 * is marshalled onto the object's dispatcher thread. Relation properties resolve related view
 * models through lookups on FileSystemSyncView and cache them until the cached item reports a
 * modification. FileSystemSyncView.IsInitialized selects which of two record types Source is cast
 * to, and Save, Discard and the paging methods all branch on it the same way. Save and Discard
 * reset cached child collections and record flags, while LoadPage and BeginLoadPage build and fill
 * the paged AccessSecurities view model.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System;
	using System.ComponentModel;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Linq;
	using System.Linq.Expressions;
	using System.Windows.Threading;
	using System.Windows;

	public partial class FileSystemViewModel : DependencyObject, IDocumentEntity, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
	{
		/// <summary>
		/// Integer rank, routed through the shared accessor pattern: a read returns the entity's
		/// Rank when an entity resolves, else the RankProperty value.
		/// </summary>
		public int Rank
		{
			get
			{
               // Every accessor follows the same pattern. A managed entry reads through to its
               // backing entity, which is looked up by entityKey and attached lazily on first use.
               // An unmanaged entry, or a managed one whose entity cannot be found, falls back to
               // the dependency property value.
               DispatcherOperationCallback dispatcherOperationCallback = delegate(object v)
                   {
                       // While IsLazyLoaded is set and no entity is attached, FindByKey runs again
                       // on every access, so a key that never resolves costs one lookup per read.
                       // A null DataContext makes the null-conditional yield null, and the read
                       // falls through to the dependency property.
                       if (IsLazyLoaded)
                       {
                           if (this.entity == null)
                           {
                               var entity = DataContext?.FindByKey(entityKey);
                               if (entity != null)
                                   Source = entity;
                           }
                           if (this.entity != null)
                               return this.entity.Rank;
                       }
                       return (int)GetValue(RankProperty);
                   };
				// Off the dispatcher thread, Dispatcher.Invoke blocks the caller until the UI
				// thread has run the callback at Background priority, so reads from worker threads
				// wait behind queued work of higher priority.
				if (!Dispatcher.CheckAccess())
				{
					// The one-element array fills the callback's single object parameter, which
					// the getter ignores. The boxed result is then unboxed to int.
					return (int) Dispatcher.Invoke(
						dispatcherOperationCallback,
						DispatcherPriority.Background,
						new object[] { null }
					);
				}
                else
					return (int) dispatcherOperationCallback(null);
			}
			// Writes are routed like reads. However, when IsLazyLoaded is set and no entity can be
			// found, the value is written neither to an entity nor to RankProperty.
			set
			{
                // The value travels as the callback's state argument and is cast back inside. The
                // same delegate serves both the direct path and the marshalled path.
                var d = new System.Threading.SendOrPostCallback((v) =>
                {
                    if (IsLazyLoaded)
                    {
                        if (this.entity == null)
                        {
                            var entity = DataContext?.FindByKey(entityKey);
                            if (entity != null)
                                Source = entity;
                        }
                        if (this.entity != null)
                        {
                            // The unboxing cast requires v to be a boxed int; any other type
                            // throws InvalidCastException.
                            this.entity.Rank = (int)v;
                        }
                    }
                    else
                        SetValue(RankProperty, v);
                });
                // This Invoke is synchronous too, so the setter returns only after the write has
                // happened on the UI thread.
                if (!Dispatcher.CheckAccess())
					Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[]{value});
				else
					d(value);
			}
		}

		/// <summary>
		/// String subject, routed like Rank. A null string passes through both paths unchanged,
		/// since the casts to string accept null.
		/// </summary>
		public string Subject
		{
			get
			{
				DispatcherOperationCallback dispatcherOperationCallback = delegate(object v)
                    {
                        if (IsLazyLoaded)
                        {
                            if (this.entity == null)
                            {
                                var entity = DataContext?.FindByKey(entityKey);
                                if (entity != null)
                                    Source = entity;
                            }
                            if (this.entity != null)
                                return this.entity.Subject;
                        }
                        return (string)GetValue(SubjectProperty);
                    };
				if (!Dispatcher.CheckAccess())
				{
					return (string) Dispatcher.Invoke(
						dispatcherOperationCallback,
						DispatcherPriority.Background,
						new object[] { null }
					);
				}
                else
					return (string) dispatcherOperationCallback(null);
			}
			set
			{
                var d = new System.Threading.SendOrPostCallback((v) =>
                {
                    if (IsLazyLoaded)
                    {
                        if (this.entity == null)
                        {
                            var entity = DataContext?.FindByKey(entityKey);
                            if (entity != null)
                                Source = entity;
                        }
                        if (this.entity != null)
                        {
                            this.entity.Subject = (string)v;
                        }
                    }
                    else
                        SetValue(SubjectProperty, v);
                });
				if (!Dispatcher.CheckAccess())
					Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[]{value});
				else
					d(value);
			}
		}

		/// <summary>
		/// Nullable timestamp. Only the read path normalises its kind; the write path stores
		/// exactly what it is given.
		/// </summary>
		public System.DateTime? Modified
		{
			get
			{
               DispatcherOperationCallback dispatcherOperationCallback = delegate(object v)
                   {
                       if (IsLazyLoaded)
                       {
                           if (this.entity == null)
                           {
                               var entity = DataContext?.FindByKey(entityKey);
                               if (entity != null)
                                   Source = entity;
                           }
                           // The entity's value is relabelled as UTC without shifting its clock
                           // time. For example, 10:00 with Kind Local comes back as 10:00 with
                           // Kind Utc, and null stays null.
                           if (this.entity != null)
                               return NormalizeKind(this.entity.Modified, true);
                       }
                       // The fallback value comes from ModifiedDateProperty and is returned
                       // without kind normalisation.
                       return (DateTime?)GetValue(ModifiedDateProperty);
                   };
				if (!Dispatcher.CheckAccess())
				{
					return (DateTime?) Dispatcher.Invoke(
						dispatcherOperationCallback,
						DispatcherPriority.Background,
						new object[] { null }
					);
				}
                else
					return (DateTime?) dispatcherOperationCallback(null);
			}
			set
			{
                var d = new System.Threading.SendOrPostCallback((v) =>
                {
                    if (IsLazyLoaded)
                    {
                        if (this.entity == null)
                        {
                            var entity = DataContext?.FindByKey(entityKey);
                            if (entity != null)
                                Source = entity;
                        }
                        if (this.entity != null)
                        {
                           // Stored as passed, kind included, so a value read back later may
                           // differ from the one set only in its Kind.
                           this.entity.Modified = (DateTime?)v;
                        }
                    }
                    else
                        SetValue(ModifiedDateProperty, v);
                });
				if (!Dispatcher.CheckAccess())
					Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[]{value});
				else
					d(value);
			}
		}

		/// <summary>
		/// Reads and writes the entity's Description when one is attached. Its dependency-property
		/// fallback, for both get and set, is LocationProperty.
		/// </summary>
		public string Description
		{
			get
			{
				DispatcherOperationCallback dispatcherOperationCallback = delegate(object v)
                    {
                  if (IsLazyLoaded)
                  {
                      if (this.entity == null)
                      {
                          var entity = DataContext?.FindByKey(entityKey);
                          if (entity != null)
                              Source = entity;
                      }
						if (this.entity != null)
							return this.entity.Description;
					}
					return (string)GetValue(LocationProperty);
                    };
				if (!Dispatcher.CheckAccess())
				{
					return (string) Dispatcher.Invoke(
						dispatcherOperationCallback,
						DispatcherPriority.Background,
						new object[] { null }
					);
				}
                else
					return (string) dispatcherOperationCallback(null);
			}
			set
			{
                var d = new System.Threading.SendOrPostCallback((v) =>
                {
                    if (IsLazyLoaded)
                    {
                        if (this.entity == null)
                        {
                            var entity = DataContext?.FindByKey(entityKey);
                            if (entity != null)
                                Source = entity;
                        }
                        if (this.entity != null)
                        {
                            this.entity.Description = (string)v;
                        }
                    }
                    else
                        SetValue(LocationProperty, v);
                });
				if (!Dispatcher.CheckAccess())
					Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[]{value});
				else
					d(value);
			}
		}

		/// <summary>
		/// Nullable score. Null survives both paths, because the casts are to double?.
		/// </summary>
		public double? Score
		{
			get
			{
               DispatcherOperationCallback dispatcherOperationCallback = delegate(object v)
                   {
                       if (IsLazyLoaded)
                       {
                           if (this.entity == null)
                           {
                               var entity = DataContext?.FindByKey(entityKey);
                               if (entity != null)
                                   Source = entity;
                           }
                           if (this.entity != null)
                               return this.entity.Score;
                       }
                       return (double?)GetValue(ScoreProperty);
                   };
				if (!Dispatcher.CheckAccess())
				{
					return (double?) Dispatcher.Invoke(
						dispatcherOperationCallback,
						DispatcherPriority.Background,
						new object[] { null }
					);
				}
                else
					return (double?) dispatcherOperationCallback(null);
			}
			set
			{
                var d = new System.Threading.SendOrPostCallback((v) =>
                {
                    if (IsLazyLoaded)
                    {
                        if (this.entity == null)
                        {
                            var entity = DataContext?.FindByKey(entityKey);
                            if (entity != null)
                                Source = entity;
                        }
                        if (this.entity != null)
                        {
                            this.entity.Score = (double?)v;
                        }
                    }
                    else
                        SetValue(ScoreProperty, v);
                });
				if (!Dispatcher.CheckAccess())
					Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[]{value});
				else
					d(value);
			}
		}

		/// <summary>
		/// Nullable length in the same pattern. A null fallback value unboxes to a null long?.
		/// </summary>
		public long? Length
		{
			get
			{
               DispatcherOperationCallback dispatcherOperationCallback = delegate(object v)
                   {
                       if (IsLazyLoaded)
                       {
                           if (this.entity == null)
                           {
                               var entity = DataContext?.FindByKey(entityKey);
                               if (entity != null)
                                   Source = entity;
                           }
                           if (this.entity != null)
                               return this.entity.Length;
                       }
                       return (long?)GetValue(LengthProperty);
                   };
				if (!Dispatcher.CheckAccess())
				{
					return (long?) Dispatcher.Invoke(
						dispatcherOperationCallback,
						DispatcherPriority.Background,
						new object[] { null }
					);
				}
                else
					return (long?) dispatcherOperationCallback(null);
			}
			set
			{
                var d = new System.Threading.SendOrPostCallback((v) =>
                {
                    if (IsLazyLoaded)
                    {
                        if (this.entity == null)
                        {
                            var entity = DataContext?.FindByKey(entityKey);
                            if (entity != null)
                                Source = entity;
                        }
                        if (this.entity != null)
                        {
                            this.entity.Length = (long?)v;
                        }
                    }
                    else
                        SetValue(LengthProperty, v);
                });
				if (!Dispatcher.CheckAccess())
					Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[]{value});
				else
					d(value);
			}
		}

		/// <summary>
		/// Same pattern for AllocatedSize, kept apart from Length in both the entity and the
		/// dependency-property storage.
		/// </summary>
		public long? AllocatedSize
		{
			get
			{
               DispatcherOperationCallback dispatcherOperationCallback = delegate(object v)
                   {
                       if (IsLazyLoaded)
                       {
                           if (this.entity == null)
                           {
                               var entity = DataContext?.FindByKey(entityKey);
                               if (entity != null)
                                   Source = entity;
                           }
                           if (this.entity != null)
                               return this.entity.AllocatedSize;
                       }
                       return (long?)GetValue(AllocatedSizeProperty);
                   };
				if (!Dispatcher.CheckAccess())
				{
					return (long?) Dispatcher.Invoke(
						dispatcherOperationCallback,
						DispatcherPriority.Background,
						new object[] { null }
					);
				}
                else
					return (long?) dispatcherOperationCallback(null);
			}
			set
			{
                var d = new System.Threading.SendOrPostCallback((v) =>
                    {
                        if (IsLazyLoaded)
                        {
                            if (this.entity == null)
                            {
                                var entity = DataContext?.FindByKey(entityKey);
                                if (entity != null)
                                    Source = entity;
                            }
                            if (this.entity != null)
                            {
                                this.entity.AllocatedSize = (long?)v;
                            }
                        }
                        else
                            SetValue(AllocatedSizeProperty, v);
                    });
				if (!Dispatcher.CheckAccess())
					Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[]{value});
				else
					d(value);
			}
		}
		
		/// <summary>
		/// Relabels a DateTime's Kind without converting its ticks. With frm true it marks the
		/// value Utc, with frm false it marks it Unspecified, and a value already of the target
		/// kind is returned as is.
		/// </summary>
		private System.DateTime NormalizeKind(System.DateTime dt, bool frm)
		{
			if (frm)
			{
				if (dt.Kind != System.DateTimeKind.Utc)
					return System.DateTime.SpecifyKind(dt,System.DateTimeKind.Utc);
				else
					return dt;
			}
			else
			{
				if (dt.Kind != System.DateTimeKind.Unspecified)
					return System.DateTime.SpecifyKind(dt,System.DateTimeKind.Unspecified);
				else
					return dt;
			}
		}
		
		/// <summary>
		/// Nullable overload: a missing value passes straight through; otherwise the inner overload
		/// is applied and the result rewrapped.
		/// </summary>
		private System.Nullable<System.DateTime> NormalizeKind(System.Nullable<System.DateTime> dt, bool frm)
		{
			if (dt.HasValue == false)
				return dt;
			else
				return new System.Nullable<System.DateTime>(NormalizeKind(dt.Value,frm));
		}
		
		/// <summary>
		/// Related Files item, looked up by the Path key through FileSystemSyncView.NoteTree.
		/// </summary>
		public FileItem10 Files
		{
			get
			{
               // The cached item is reused until its Entity reports IsModified; after that, the
               // next read looks it up again.
               if (filesCache != null && !filesCache.Entity.IsModified)
                   return filesCache;
                else
                {
                    var key = Path;
                    // A null Path returns null but leaves filesCache as it was.
                    if (key == null)
                        return null;
                    else
                    {
                        // Whatever GetItemByKey returns, null included, replaces the cache and is
                        // returned.
                        filesCache = FileSystemSyncView.NoteTree.GetItemByKey(key);
                		return filesCache;
                	}
                }
			}
			// The record type chosen by IsInitialized decides which entity type value.Entity must
			// be. With a different type, the as-cast gives null and null is stored. value itself
			// must not be null, since its Entity is read.
			set
			{
                if (FileSystemSyncView.IsInitialized == false)
                    ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25)Source).Files = value.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.CategoryLegacyRecord;
                else
                    ((GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem)Source).Files = value.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.CategoryRecord;
                // The cache takes the new value directly, so the next read returns it without a
                // lookup unless its Entity is modified.
                filesCache = value;
			}
		}

		/// <summary>
		/// Uses the same cache-then-lookup scheme as Files, keyed by Owner and resolved through
		/// FileSystemSyncView._608999875.
		/// </summary>
		public FolderLink Folders2
		{
			get
			{
                if (folders2Cache != null && !folders2Cache.Entity.IsModified)
                    return folders2Cache;
                else
                {
                    var key = Owner;
                    if (key == null)
                        return null;
                    else
                    {
                        folders2Cache = FileSystemSyncView._608999875.GetItemByKey(key);
                		return folders2Cache;
                	}
                }
			}
			// Mirrors the Files setter: the record type depends on IsInitialized, and an entity of
			// the wrong type is stored as null.
			set
			{
                if (FileSystemSyncView.IsInitialized == false)
                    ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25)Source).Folders2 = value.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.ApiTokenEntry;
                else
                    ((GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem)Source).Folders2 = value.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileSysTypeRecord;
                folders2Cache = value;
			}
		}

		/// <summary>
		/// Parent view model, keyed by Caption. Unlike the other relations, its cache check looks
		/// at the cached item's Source record.
		/// </summary>
		public FileSystemViewModel Parent
		{
			get
			{
                // The cache is dropped when the cached item's Source is null or its RecordBase is
                // modified. A Source that is not a RecordBase makes this cast throw.
                if (parentCache != null && parentCache.Source != null && !((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)parentCache.Source).IsModified)
                    return parentCache;
                else
                {
                    // A null Caption returns null without touching parentCache.
                    var key = Caption;
                    if (key == null)
                        return null;
                    else
                    {
                        parentCache = FileSystemSyncView.__1099365281.GetItemByKey(key);
                		return parentCache;
                	}
                }
			}
			// Here value.Source is linked, not an Entity, cast to the same record type as this
			// item's own Source.
			set
			{
                if (FileSystemSyncView.IsInitialized == false)
                    ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25)Source).Parent = value.Source as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25;
                else
                    ((GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem)Source).Parent = value.Source as GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem;
                parentCache = value;
			}
		}

		/// <summary>
		/// Keyed by Description2; the cache check reads IsModified directly on the cached item's
		/// Source.
		/// </summary>
		public AttachmentLink Attachments
		{
			get
			{
                if (attachmentsCache != null && !attachmentsCache.Source.IsModified)
                    return attachmentsCache;
                else
                {
                    var key = Description2;
                    if (key == null)
                        return null;
                    else
                    {
                        attachmentsCache = FileSystemSyncView.__621734210.GetItemByKey(key);
                		return attachmentsCache;
                	}
                }
			}
			// Same branching as the other relation setters; a Source of the wrong record type is
			// stored as null.
			set
			{
                if (FileSystemSyncView.IsInitialized == false)
                    ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25)Source).Attachments = value.Source as GarreLix.FileSystem.Data.FileSystemVShellDB.LegacyRemoteSiteRecord;
                else
                    ((GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem)Source).Attachments = value.Source as GarreLix.FileSystem.Data.FileSystemVShellDB.RemoteSiteRecord;
                attachmentsCache = value;
			}
		}
		
		/// <summary>
		/// Builds a path by prepending each ancestor's display name. For an item c under b under a,
		/// with separator "/", the loop yields "a/b/c". Each step reads Parent, which may trigger a
		/// lookup, and the Parent chain must end in null for the loop to stop.
		/// </summary>
		public string GetPath(string separator)
		{
			string result = GetDisplayName(false);
			for(FileSystemViewModel parent = Parent; parent != null; parent = parent.Parent)
			{
				result = parent.GetDisplayName(false) + separator + result;
			}
			return result;
		}

        public IDocumentEntity[] Children
		{
			get
			{
				// Without extra nodes, the four relation slots come back in fixed order, nulls
				// included.
				if(ExtraNodes == null || ExtraNodes.Length == 0)
				{
					return new[]{(IDocumentEntity)this.Files, (IDocumentEntity)this.Folders2, (IDocumentEntity)this.Parent, (IDocumentEntity)this.Attachments}.ToArray();
				}
				else
				{
					// Union drops duplicates across the four slots and ExtraNodes alike. Several
					// null relations therefore collapse into a single null entry, and an extra
					// node equal to a relation appears once.
					return new[]{(IDocumentEntity)this.Files, (IDocumentEntity)this.Folders2, (IDocumentEntity)this.Parent, (IDocumentEntity)this.Attachments}.Union(ExtraNodes).ToArray();
				}
			}
		}
		

		
		/// <summary>
		/// A null kinds array handles every kind below; otherwise only the kinds it contains are
		/// handled. An empty array does nothing, and a repeated kind is simply handled once.
		/// </summary>
		public void Save(RecordKind[] kinds = null)
		{

			if(kinds == null || kinds.Contains(RecordKind.Value5))
			{
				// Each block first drops the cached view model and then sets a flag on the record;
				// for this kind, the next AccessSecurities read calls LoadPage again.
				accessSecurities = null;
				// A FileRecord25 gets its flag set false, while a CacheItem gets a differently
				// named flag set true; most kinds below follow this split.
				if (FileSystemSyncView.IsInitialized == false)
					((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25)Source).@_1052898402 = false;
				else
					((GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem)Source).@__1483826873 = true;
			}
			if(kinds == null || kinds.Contains(RecordKind.Value77))
			{
				extAccessSecurityCache = null;
				if (FileSystemSyncView.IsInitialized == false)
					((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25)Source).@__906868827 = false;
				else
					((GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem)Source).@__1273091285 = true;
			}
			if(kinds == null || kinds.Contains(RecordKind.Value78))
			{
				extFolderFileCache = null;
				if (FileSystemSyncView.IsInitialized == false)
					((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25)Source).@__599072114 = false;
				else
					((GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem)Source).@__113528139 = true;
			}
			if(kinds == null || kinds.Contains(RecordKind.Value15))
			{
				fileBackupDomainsCache = null;
				if (FileSystemSyncView.IsInitialized == false)
					((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25)Source).@_2136090175 = false;
				else
					((GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem)Source).@__1954004946 = true;
			}
			if(kinds == null || kinds.Contains(RecordKind.Value26))
			{
				fileDataFeedAgentsCache = null;
				if (FileSystemSyncView.IsInitialized == false)
					((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25)Source).@__1815651200 = false;
				else
					((GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem)Source).@_198904090 = true;
			}
			if(kinds == null || kinds.Contains(RecordKind.Value34))
			{
				fileLinksCache = null;
				if (FileSystemSyncView.IsInitialized == false)
					((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25)Source).@_1135149590 = false;
				else
					((GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem)Source).@_1058227790 = true;
			}
			if(kinds == null || kinds.Contains(RecordKind.Value74))
			{
				itemRefreshValue = null;
				// For this kind, and for Value82 further down, both record types set a flag of the
				// same name to true.
				if (FileSystemSyncView.IsInitialized == false)
					((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25)Source).@_2121858366 = true;
				else
					((GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem)Source).@_2121858366 = true;
			}
			if(kinds == null || kinds.Contains(RecordKind.Value47))
			{
				folderEntriesCache = null;
				if (FileSystemSyncView.IsInitialized == false)
					((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25)Source).@__1994674963 = false;
				else
					((GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem)Source).@_1365696553 = true;
			}
			if(kinds == null || kinds.Contains(RecordKind.Value48))
			{
				auditQueryValue = null;
				if (FileSystemSyncView.IsInitialized == false)
					((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25)Source).@__1768575747 = false;
				else
					((GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem)Source).@_1023578900 = true;
			}
			if(kinds == null || kinds.Contains(RecordKind.Value50))
			{
				folderEntryNotesCache = null;
				if (FileSystemSyncView.IsInitialized == false)
					((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25)Source).@__481666274 = false;
				else
					((GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem)Source).@__1789991430 = true;
			}
			if(kinds == null || kinds.Contains(RecordKind.Value51))
			{
				folderLinksCache = null;
				if (FileSystemSyncView.IsInitialized == false)
					((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25)Source).@__975240863 = false;
				else
					((GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem)Source).@_778785651 = true;
			}
			if(kinds == null || kinds.Contains(RecordKind.Value82))
			{
				treeState = null;
				if (FileSystemSyncView.IsInitialized == false)
					((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25)Source).@_723439887 = true;
				else
					((GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem)Source).@_723439887 = true;
			}
		}
		
		/// <summary>
		/// Resets every child collection that Save covers, with no kind filter. The cache field is
		/// cleared first. A FileRecord25 then gets its flag reset and its collection emptied in
		/// place, while a CacheItem has the collection property set to null.
		/// </summary>
		public void Discard()
		{
			accessSecurities = null;
			if (FileSystemSyncView.IsInitialized == false)
			{
				((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25)Source).@_1052898402 = false;
				((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25)Source).AccessSecurities.Clear();
			}
			else
				((GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem)Source).AccessSecurities = null;
			extAccessSecurityCache = null;
			if (FileSystemSyncView.IsInitialized == false)
			{
				((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25)Source).@__906868827 = false;
				((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25)Source).ExtAccessSecurities.Clear();
			}
			else
				((GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem)Source).ExtAccessSecurities = null;
			extFolderFileCache = null;
			if (FileSystemSyncView.IsInitialized == false)
			{
				((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25)Source).@__599072114 = false;
				((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25)Source).ExtFolderFileNodes.Clear();
			}
			else
				((GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem)Source).ExtFolderFileNodes = null;
			fileBackupDomainsCache = null;
			if (FileSystemSyncView.IsInitialized == false)
			{
				((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25)Source).@_2136090175 = false;
				((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25)Source).FileBackupDomains.Clear();
			}
			else
				((GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem)Source).FileBackupDomains = null;
			fileDataFeedAgentsCache = null;
			if (FileSystemSyncView.IsInitialized == false)
			{
				((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25)Source).@__1815651200 = false;
				((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25)Source).FileDataFeedAgents.Clear();
			}
			else
				((GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem)Source).FileDataFeedAgents = null;
			fileLinksCache = null;
			if (FileSystemSyncView.IsInitialized == false)
			{
				((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25)Source).@_1135149590 = false;
				((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25)Source).FileLinks.Clear();
			}
			else
				((GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem)Source).FileLinks = null;
			itemRefreshValue = null;
			// On a FileRecord25 this kind has no collection to clear, only its flag set true; on a
			// CacheItem, Files2 is nulled.
			if (FileSystemSyncView.IsInitialized == false)
			{
				((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25)Source).@_2121858366 = true;
			}
			else
				((GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem)Source).Files2 = null;
			folderEntriesCache = null;
			if (FileSystemSyncView.IsInitialized == false)
			{
				((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25)Source).@__1994674963 = false;
				((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25)Source).FolderEntries.Clear();
			}
			else
				((GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem)Source).FolderEntries = null;
			auditQueryValue = null;
			if (FileSystemSyncView.IsInitialized == false)
			{
				((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25)Source).@__1768575747 = false;
				((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25)Source).FolderEntryAccesses.Clear();
			}
			else
				((GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem)Source).FolderEntryAccesses = null;
			folderEntryNotesCache = null;
			if (FileSystemSyncView.IsInitialized == false)
			{
				((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25)Source).@__481666274 = false;
				((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25)Source).FolderEntryNotes.Clear();
			}
			else
				((GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem)Source).FolderEntryNotes = null;
			folderLinksCache = null;
			if (FileSystemSyncView.IsInitialized == false)
			{
				((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25)Source).@__975240863 = false;
				((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25)Source).FolderLinks.Clear();
			}
			else
				((GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem)Source).FolderLinks = null;
			treeState = null;
			// The last kind is handled the same way, and its CacheItem counterpart is Folders.
			if (FileSystemSyncView.IsInitialized == false)
			{
				((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25)Source).@_723439887 = true;
			}
			else
				((GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem)Source).Folders = null;
		}
		
        /// <summary>
        /// Paged access-security list, built on its first read by LoadPage with the page settings
        /// in effect.
        /// </summary>
        public AccessSecurityViewModel AccessSecurities
		{
			get
			{
				if(accessSecurities == null)
					LoadPage();
				return accessSecurities;
			}
			// Only null is acted on: it clears the cache so the next read reloads. Any other
			// assigned value is ignored.
			set
			{
				if(value == null)
					accessSecurities = null;
			}
		}
		/// <summary>
		/// Используйте эту функцию для выборки данных с учётом ранее установленых параметров для страниц
		/// </summary>
		public void LoadPage()
		{
			// Takes window and page size from the owning document when Page and its Document
			// exist; otherwise it passes 20 as pageWindow and 50 as itemsPerPage. With Refresh
			// false, the call does nothing once the list exists.
			if (Page != null && Page.Document != null)
				LoadPage(Page.Document.PageWindow, Page.Document.ItemsPerPage, false);
			else
				LoadPage(20, 50, false);			
		}
		/// <summary>
		/// Используйте эту функцию для выборки данных с учётом ранее установленых параметров для страниц
		/// </summary>
		public void LoadPage(int pageWindow, int itemsPerPage, bool Refresh)
		{
			// Without Refresh, an existing list is kept as is, even if pageWindow or itemsPerPage
			// differ from its settings.
			if (Refresh == false && accessSecurities != null)
				return;
			if (accessSecurities == null)
				accessSecurities = new AccessSecurityViewModel();
			// PageStep follows PageWindow only when the window changes. For example, moving from
			// 20 to 30 sets both to 30, while a call with the same window leaves PageStep
			// untouched.
			if (accessSecurities.PageWindow != pageWindow)
			{
				accessSecurities.PageWindow = pageWindow;
				accessSecurities.PageStep = pageWindow;
			}
			if (accessSecurities.ItemsPerPage != itemsPerPage)
				accessSecurities.ItemsPerPage = itemsPerPage;
			// The record type decides both the refresh flag value and the target property:
			// CurrentRecords for FileRecord25, CurrentEntities for CacheItem.
			if (FileSystemSyncView.IsInitialized == false)
			{
				// On refresh the flag goes false here but true on a CacheItem, the same values
				// Save uses for this kind.
				if (Refresh == true)
					((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25)Source).@_1052898402 = false;
				accessSecurities.CurrentRecords = ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25)Source).AccessSecurities;
			}
			else
			{
				if (Refresh == true)
					((GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem)Source).@__1483826873 = true;
				accessSecurities.CurrentEntities = ((GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem)Source).AccessSecurities;
			}
			// RefreshPages runs last, after the size settings and the source collection are in
			// place.
			accessSecurities.RefreshPages();
		}
		/// <summary>
		/// Используйте эту функцию для выборки данных с учётом ранее установленых параметров для страниц
		/// </summary>
		public IAsyncResult BeginLoadPage(Dispatcher uiDispatcher, AsyncCallback callback, object state)
		{
			// Uses the same defaults as LoadPage(), 20 and 50, passed on with Refresh false.
			if (Page != null && Page.Document != null)
				return BeginLoadPage(Page.Document.PageWindow, Page.Document.ItemsPerPage, false, uiDispatcher, callback, state);
			else
				return BeginLoadPage(20, 50, false, uiDispatcher, callback, state);
		}
		/// <summary>
		/// Используйте эту функцию для выборки данных с учётом ранее установленых параметров для страниц
		/// </summary>
		public IAsyncResult BeginLoadPage(int pageWindow, int itemsPerPage, bool Refresh, Dispatcher uiDispatcher, AsyncCallback callback, object state)
		{
           // With Refresh false and a list already loaded, nothing is queued. The callback, if
           // given, runs synchronously on the calling thread with a CompletedAsyncResult carrying
           // state, and the method returns null, so callers cannot rely on a non-null
           // IAsyncResult.
           if (Refresh == false && accessSecurities != null)
			{
				if (callback != null)
                        callback(new CompletedAsyncResult { AsyncState = state });
				return null;
			}
			else
			{
				// The dispatcher field holds uiDispatcher while the queued load is pending and is
				// cleared when that work finishes.
				dispatcher = uiDispatcher;
                // Action.BeginInvoke starts a thread-pool thread, which hands the whole reset and
                // load to the UI dispatcher, so they never run beside UI-thread reads of
                // AccessSecurities or LoadPage; the callback receives the IAsyncResult of that
                // delegate, and the caller's state is passed through unchanged.
                return new Action(() => uiDispatcher.Invoke(new Action(() =>
                    {
				// The list is dropped and the record's collection reset before LoadPage, so that
				// its call with Refresh false skips the early return and builds a new list.
				accessSecurities = null;
				if(FileSystemSyncView.IsInitialized == false)
				{
					((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25)Source).@_1052898402 = false;
					((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25)Source).AccessSecurities.Clear();
				}
				else
					((GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem)Source).AccessSecurities = null;
				// Runs on the UI dispatcher thread, so the synchronous dispatcher checks in the
				// accessors take their direct path.
				LoadPage(pageWindow, itemsPerPage, false);
				dispatcher = null;
                    }))).BeginInvoke(callback, state);
			}
		}
	}
}
