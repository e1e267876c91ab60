namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Runtime.Serialization;
	using System;
	using System.Linq;
	using System.ComponentModel;
	
	
	[global::System.Runtime.Serialization.DataContractAttribute(Name="FileSysType")]
	public class FileSystemFolder : global::GarreLix.FileSystem.Data.FileSystemVShellDB.KeyValueBase, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
	{
		
		private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(string.Empty);
		
		public override event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		
		public override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		
	    private void OnCreated()
	    {
			FileSystemVShellDataContext.RaiseRecordType08Single(this);
	    }
		
		private void SyncBackupDomains(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity sender, System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileBackupDomain> items, string associationName)
		{
			System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileBackupDomain> changes = new System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileBackupDomain>();
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult status = global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.UnHandled;
			if (this.ChangeHandler != null)
			{
				this.ChangeHandler.AttachChildren(this, items, changes, ref status);
			}
			if (!(status == global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.Handled))
			{
				System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileBackupDomain> current = new System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileBackupDomain>(items);
			}
			if (changes.Count > 0)
			{
				bool cancelled;
				global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.RaiseSegmentBatch(sender, changes, associationName, out cancelled);
				foreach (global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileBackupDomain item in changes)
				{
					item.IsDataInitializing = false;
				}
			}
		}
		private void AssignBackupDomains(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity sender, ref System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileBackupDomain> items, string associationName)
		{
			System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileBackupDomain> changes = items.ToList();
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult status = global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.UnHandled;
			if (this.ChangeHandler != null) this.ChangeHandler.SetChildren(this, ref items, changes, ref status);
			if (!(status == global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.Handled))
			{
				System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileBackupDomain> current = new System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileBackupDomain>(items);
			}
			if (changes.Count > 0)
			{
				bool cancelled;
				global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.RaiseSegmentBatchRef(sender, ref changes, associationName, out cancelled);
				foreach (global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileBackupDomain item in changes)
				{
					item.IsDataInitializing = false;
				}
			}
		}
		private void SyncFolderEntries(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity sender, System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry> items, string associationName)
		{
			System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry> changes = new System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry>();
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult status = global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.UnHandled;
			if (this.ChangeHandler != null)
			{
				this.ChangeHandler.AttachNotes(this, items, changes, ref status);
			}
			if (!(status == global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.Handled))
			{
				System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry> current = new System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry>(items);
			}
			if (changes.Count > 0)
			{
				bool cancelled;
				global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.RaiseRecordType20List(sender, changes, associationName, out cancelled);
				foreach (global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry item in changes)
				{
					item.IsDataInitializing = false;
				}
			}
		}
		private void AssignFolderEntries(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity sender, ref System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry> items, string associationName)
		{
			System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry> changes = items.ToList();
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult status = global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.UnHandled;
			if (this.ChangeHandler != null) this.ChangeHandler.SetNotes(this, ref items, changes, ref status);
			if (!(status == global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.Handled))
			{
				System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry> current = new System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry>(items);
			}
			if (changes.Count > 0)
			{
				bool cancelled;
				global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.RaiseRecordType20RefList(sender, ref changes, associationName, out cancelled);
				foreach (global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry item in changes)
				{
					item.IsDataInitializing = false;
				}
			}
		}
		
		public object WeakTag
		{
			get
			{
				if (this.strongTag != null) return this.strongTag; else return this.weakTag == null ? null : this.weakTag.Target;
			}
			set
			{
				if (value != null)
				{
					if (value.GetType().IsArray) this.strongTag = value; else { this.strongTag = null; this.weakTag = new global::System.WeakReference(value); }
				}
				else
				{
					this.strongTag = null;
					this.weakTag = null;
				}
			}
		}
		
		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}
		
		protected virtual void RaisePropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void RaisePropertyChanged(string propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
		
		public override string EntityKey
		{
			get
			{
				return this.Key.ToString();
			}
		}
		
		public global::GarreLix.FileSystem.Data.FileSystemVShellDB.AssociationSyncBase3 ChangeHandler = null;
		
		private global::System.WeakReference weakTag = null;
		
		private object strongTag = null;
		
		private System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileBackupDomain> backupDomains = null;
		
		private bool backupDomainsLoaded = false;
		
		public bool BackupDomainsNeedRefresh = false;
		
		private bool backupDomainsAssigned = false;
		
		private System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry> folderEntries = null;
		
		private bool folderEntriesLoaded = false;
		
		public bool FolderEntriesNeedRefresh = false;
		
		private bool folderEntriesAssigned = false;

		private string keyField;
		
		private string valueField;
		
		private global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity[] parents = null;
		
		private global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity[] children = null;

		private global::System.WeakReference detachedCopy = null;
		
		public FileSystemFolder()
		{
			this.backupDomains = new System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileBackupDomain>(new System.Action<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileBackupDomain>(this.AttachBackupDomain), new System.Action<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileBackupDomain>(this.DetachBackupDomain));
			this.folderEntries = new System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry>(new System.Action<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry>(this.AttachFolderEntry), new System.Action<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry>(this.DetachFolderEntry));
			OnCreated();
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="FileSysID")]
		public override string Key
		{
			get
			{
				return this.keyField;
			}
			set
			{
				if ((this.keyField != value))
				{
					this.RaisePropertyChanging();
					this.keyField = value;
					this.RaisePropertyChanged("Key");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="FileSysType_")]
		public override string Value
		{
			get
			{
				return this.valueField;
			}
			set
			{
				if ((this.valueField != value))
				{
					this.RaisePropertyChanging();
					this.valueField = value;
					this.RaisePropertyChanged("Value");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="FileBackupDomain")]
		public System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileBackupDomain> BackupDomains
		{
			get
			{
				if ((this.backupDomainsLoaded == false))
				{
					this.backupDomainsLoaded = true;
					this.SyncBackupDomains(this, this.backupDomains, "_1603896808");
				}
				else if ((this.BackupDomainsNeedRefresh == true))
				{
					this.SyncBackupDomains(this, this.backupDomains, "_1603896808");
				}
				this.BackupDomainsNeedRefresh = false;
				return this.backupDomains;
			}
			set
			{
				if ((value == null))
				{
					this.backupDomainsLoaded = false;
					this.backupDomains.Clear();
				}
				else
				{
					if ((this.backupDomainsAssigned == false))
					{
						this.backupDomainsAssigned = true;
						this.AssignBackupDomains(this, ref value, "_1603896808");
					}
					this.backupDomains.Assign(value);
				}
			}
		}
		
		private void AttachBackupDomain(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileBackupDomain entity)
		{
			this.RaisePropertyChanging();
			entity.DomainKind = this;
		}
		
		private void DetachBackupDomain(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileBackupDomain entity)
		{
			this.RaisePropertyChanging();
			entity.DomainKind = null;
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="FolderEntry")]
		public System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry> FolderEntries
		{
			get
			{
				if ((this.folderEntriesLoaded == false))
				{
					this.folderEntriesLoaded = true;
					this.SyncFolderEntries(this, this.folderEntries, "_1268989865");
				}
				else if ((this.FolderEntriesNeedRefresh == true))
				{
					this.SyncFolderEntries(this, this.folderEntries, "_1268989865");
				}
				this.FolderEntriesNeedRefresh = false;
				return this.folderEntries;
			}
			set
			{
				if ((value == null))
				{
					this.folderEntriesLoaded = false;
					this.folderEntries.Clear();
				}
				else
				{
					if ((this.folderEntriesAssigned == false))
					{
						this.folderEntriesAssigned = true;
						this.AssignFolderEntries(this, ref value, "_1268989865");
					}
					this.folderEntries.Assign(value);
				}
			}
		}
		
		private void AttachFolderEntry(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry entity)
		{
			this.RaisePropertyChanging();
			entity.Category2 = this;
		}
		
		private void DetachFolderEntry(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry entity)
		{
			this.RaisePropertyChanging();
			entity.Category2 = null;
		}
		
		public override global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity[] Parents
		{
			get
			{
				if ((this.parents == null))
				{
					System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity> parentList = new System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity>();
					this.parents = parentList.ToArray();
				}
				return this.parents;
			}
			set
			{
				if ((value == null))
				{
					this.parents = null;
				}
			}
		}
		
		public override global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity[] Children
		{
			get
			{
				if ((this.children == null))
				{
					System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity> childList = new System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity>();
					foreach (global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileBackupDomain backupDomain in this.BackupDomains)
					{
						childList.Add(backupDomain);
					}
					foreach (global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry folderEntry in this.FolderEntries)
					{
						childList.Add(folderEntry);
					}
					this.children = childList.ToArray();
				}
				return this.children;
			}
			set
			{
				if ((value == null))
				{
					this.children = null;
				}
			}
		}

		public override void DetachFromParents()
		{
		}

		public global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemTypeRecord DetachedCopy
		{
			get { return (detachedCopy == null ? null : detachedCopy.Target as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemTypeRecord); }
			set { detachedCopy = new System.WeakReference(value); }
		}

		public global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemTypeRecord CreateCopy(FileSystemVShellDataContext dataContext, bool isScopePass)
		{
		    global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemTypeRecord entity = new global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemTypeRecord();
			CopyInto(dataContext, entity, isScopePass);
			return entity;
		}

		public void CopyInto(FileSystemVShellDataContext dataContext, global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemTypeRecord entity, bool isScopePass)
		{
			base.CopyBaseStateTo(entity);
		    entity.Key = this.Key;        
		    entity.Value = this.Value;        
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileBackupDomain[] childBackupDomains = BackupDomains.ToArray();
			foreach (global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileBackupDomain childBackupDomain in childBackupDomains)
			{
				global::GarreLix.FileSystem.Data.FileSystemVShellDB.VersionRecord childCopy = null;
				if (!childBackupDomain.IsVisited)
				{
					childCopy = childBackupDomain.CreateCopy(dataContext, isScopePass);
					childBackupDomain.Snapshot = childCopy;
					childBackupDomain.IsVisited = true;
				}
				else
				{
					childCopy = childBackupDomain.Snapshot;
				}
				entity.FileSysItems.Add(childCopy);
				childBackupDomain.visitCount++;
				if (!isScopePass && (childBackupDomain.visitCount == childBackupDomain.Parents.Length))
				{
					childBackupDomain.DetachFromParents();
				}
			}
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry[] childFolderEntries = FolderEntries.ToArray();
			foreach (global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry childFolderEntry in childFolderEntries)
			{
				global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry2 childCopy = null;
				if (!childFolderEntry.IsVisited)
				{
					childCopy = childFolderEntry.CreateSnapshot(dataContext, isScopePass);
					childFolderEntry.Snapshot = childCopy;
					childFolderEntry.IsVisited = true;
				}
				else
				{
					childCopy = childFolderEntry.Snapshot;
				}
				entity.FileVectorItems.Add(childCopy);
				childFolderEntry.visitCount++;
				if (!isScopePass && (childFolderEntry.visitCount == childFolderEntry.Parents.Length))
				{
					childFolderEntry.DetachFromParents();
				}
			}
			dataContext.GroupTable.Attach(entity);
		}
	}
	
	public abstract class IFileVectorGraphicDataExt : IFileImageDataExt
	{
		
		public abstract string InfoPlaceHolderEx { get; set; }
		
		public virtual void CopyTo(IFileVectorGraphicDataExt item)
		{
			base.CopyImageDataTo(item);
		    item.InfoPlaceHolderEx = this.InfoPlaceHolderEx;
		    
		}

    	public virtual void CopyTo(global::GarreLix.FileSystem.Data.FileSystemVShellDB.VectorGraphicFile target)
		{
			base.CopyImageDataToEntity(target);
		
            target.InfoPlaceHolder = this.InfoPlaceHolderEx;
        }
		
		public override void ResetProperties()
		{
			base.ResetProperties();
    		this.InfoPlaceHolderEx = null;
    	}
	}
	
	[global::System.Runtime.Serialization.DataContractAttribute(Name="FileVectorGraphic")]
	public class VectorGraphicFile : global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileImage2, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
	{
		
		private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(string.Empty);
		
		public override event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		
		public override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		
	    private void OnCreated()
	    {
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.RaiseRecordType10Single(this);
	    }

		private string fileNameField;
		
		private string infoPlaceHolderField;

		private global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity[] parents = null;

		private global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity[] children = null;
		private global::System.WeakReference ownerRecord = null;
		
		public VectorGraphicFile()
		{
			OnCreated();
		}
		
		protected override void RaisePropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected override void RaisePropertyChanged(string propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
		
		public override string EntityKey
		{
			get
			{
				return this.FileName.ToString();
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="FileID")]
		public override string FileName
		{
			get
			{
				return this.fileNameField;
			}
			set
			{
				if ((this.fileNameField != value))
				{
					this.RaisePropertyChanging();
					this.fileNameField = value;
					this.RaisePropertyChanged("FileName");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="InfoPlaceHolder")]
		public string InfoPlaceHolder
		{
			get
			{
				return this.infoPlaceHolderField;
			}
			set
			{
				if ((this.infoPlaceHolderField != value))
				{
					this.RaisePropertyChanging();
					this.infoPlaceHolderField = value;
					this.RaisePropertyChanged("InfoPlaceHolder");
				}
			}
		}
		
		public override global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity[] Parents
		{
			get
			{
				if ((this.parents == null))
				{
					System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity> parentList = new System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity>();
					this.parents = parentList.ToArray();
				}
				return this.parents;
			}
			set
			{
				if ((value == null))
				{
					this.parents = null;
				}
			}
		}
		
		public override global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity[] Children
		{
			get
			{
				if ((this.children == null))
				{
					System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity> childList = new System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity>();
					this.children = childList.ToArray();
				}
				return this.children;
			}
			set
			{
				if ((value == null))
				{
					this.children = null;
				}
			}
		}

		public override void DetachFromParents()
		{
		}

		public global::GarreLix.FileSystem.Data.FileSystemVShellDB.ConfigEntry OwnerRecord
		{
			get { return (ownerRecord == null ? null : ownerRecord.Target as global::GarreLix.FileSystem.Data.FileSystemVShellDB.ConfigEntry); }
			set { ownerRecord = new System.WeakReference(value); }
		}

		public global::GarreLix.FileSystem.Data.FileSystemVShellDB.ConfigEntry CreateRecord(FileSystemVShellDataContext dataContext, bool isScopePass)
		{
		    global::GarreLix.FileSystem.Data.FileSystemVShellDB.ConfigEntry entity = new global::GarreLix.FileSystem.Data.FileSystemVShellDB.ConfigEntry();
			CopyInto(dataContext, entity, isScopePass);
			return entity;
		}

		public void CopyInto(FileSystemVShellDataContext dataContext, global::GarreLix.FileSystem.Data.FileSystemVShellDB.ConfigEntry entity, bool isScopePass)
		{
			base.CopyBaseStateTo(entity);
			entity.Image = new global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileImage();
			entity.Image.Tags.Add(entity);
			base.CopyToRecord(dataContext, entity.Image, isScopePass);
		    entity.FileId = this.FileName;        
		    entity.InfoPlaceholder = this.InfoPlaceHolder;
			dataContext.RoleTable.Attach(entity);
		}
	}
	
	public abstract class EntityChangeHooks : global::GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeHandlerBase9
	{
		
		public virtual void OnAttachmentAdding(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileWebUrl entity, System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileCustomWebUrlHandler> items, System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileCustomWebUrlHandler> changes, ref global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult status)
		{
		}
		
		public virtual void OnAttachmentAssigning(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileWebUrl entity, ref System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileCustomWebUrlHandler> items, System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileCustomWebUrlHandler> changes, ref global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult status)
		{
		}
		
		public virtual void OnSubItemRemoving(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileWebUrl entity, System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.WebUrlGraph2> items, System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.WebUrlGraph2> changes, ref global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult status)
		{
		}
		
		public virtual void OnSubItemsSetRemoving(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileWebUrl entity, ref System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.WebUrlGraph2> items, System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.WebUrlGraph2> changes, ref global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult status)
		{
		}
		
		public virtual void OnSubItemAdding(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileWebUrl entity, System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.WebUrlGraph2> items, System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.WebUrlGraph2> changes, ref global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult status)
		{
		}
		
		public virtual void OnSubItemsSetAssigning(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileWebUrl entity, ref System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.WebUrlGraph2> items, System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.WebUrlGraph2> changes, ref global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult status)
		{
		}
	}
	
	public abstract class IFileWebUrlDataExt : IFileBrowseableDataExt
	{
		
		public abstract System.Nullable<System.DateTime> AddDateEx { get; set; }
		
		public abstract string BaseUrlEx { get; set; }
		
		public abstract string ContentUrlEx { get; set; }
		
		public abstract string IconUrlEx { get; set; }
		
		public abstract string LinkTitleEx { get; set; }
		
		public virtual void CopyTo(IFileWebUrlDataExt item)
		{
			base.CopyPropertiesTo(item);
		    item.AddDateEx = this.AddDateEx;
		    item.BaseUrlEx = this.BaseUrlEx;
		    item.ContentUrlEx = this.ContentUrlEx;
		    item.IconUrlEx = this.IconUrlEx;
		    item.LinkTitleEx = this.LinkTitleEx;
		    
		}

    	public virtual void CopyTo(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileWebUrl target)
		{
			base.CopyPropertiesTo(target);
		
            target.AddDate = this.AddDateEx;
            target.BaseUrl = this.BaseUrlEx;
            target.ContentUrl = this.ContentUrlEx;
            target.IconUrl = this.IconUrlEx;
            target.LinkTitle = this.LinkTitleEx;
        }
		
		public override void ResetProperties()
		{
			base.ResetProperties();
            this.AddDateEx = default(System.Nullable<System.DateTime>);
            this.BaseUrlEx = null;
            this.ContentUrlEx = null;
            this.IconUrlEx = null;
            this.LinkTitleEx = null;
    	}
	}
}
