namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Runtime.Serialization.DataContractAttribute(Name="ApplContext")]
	public class ApplContext2 : NamedEntity2, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private System.ComponentModel.PropertyChangingEventHandler propertyChanging;

        private System.ComponentModel.PropertyChangedEventHandler propertyChanged;
		
		private string code;
		
		private string label;
		
		private void OnCreated()
		{
			FileSystemVShellDataContext.RaiseSnapshotChange(this);
		}
		
    	private void OnEntriesLoading(ScriptibleEntity sender, System.Data.Linq.EntitySet<ApplEntry> entitySet, string setName)
    	{
    		List<ApplEntry> changes = new List<ApplEntry>();
    		
    		HandlingResult result = HandlingResult.UnHandled;
    		
    		if(Handler != null)
    		{
    			Handler.NotifyAccessIdentityAdding(this, entitySet, changes, ref result);
    		}
    				
    		if(result != HandlingResult.Handled)
    		{
    			List<ApplEntry> subscribers = new List<ApplEntry>(entitySet);
    		}
 
			if(changes.Count > 0)
			{
			    bool handled;

				FileSystemVShellDataContext.RaiseQuotaBatch(sender, changes, setName, out handled);
				
				foreach(ApplEntry entity in changes)
			        entity.IsDataInitializing = false;
			}
    	}
    	
    	private void OnEntriesAssigning(ScriptibleEntity sender, ref System.Data.Linq.EntitySet<ApplEntry> entitySet, string setName)
    	{
    		List<ApplEntry> changes = entitySet.ToList();
    			
    		HandlingResult result = HandlingResult.UnHandled;
    				
    		if(Handler != null)
    			Handler.NotifyAccessIdentityAssigning(this, ref entitySet, changes, ref result);
    				
    		if(result != HandlingResult.Handled)
    		{
    			List<ApplEntry> subscribers = new List<ApplEntry>(entitySet);
    		}
    		
			if(changes.Count > 0)
			{
			    bool handled;

				FileSystemVShellDataContext.RaiseQuotaBatchRef(sender, ref changes, setName, out handled);
				
				foreach(ApplEntry entity in changes)
			        entity.IsDataInitializing = false;
			}
    	}
    	
    	private void OnSecurityEntriesLoading(ScriptibleEntity sender, System.Data.Linq.EntitySet<SecurityStorage> entitySet, string setName)
    	{
    		List<SecurityStorage> changes = new List<SecurityStorage>();
    		
    		HandlingResult result = HandlingResult.UnHandled;
    		
    		if(Handler != null)
    		{
    			Handler.NotifySecurityStorageAdding(this, entitySet, changes, ref result);
    		}
    				
    		if(result != HandlingResult.Handled)
    		{
    			List<SecurityStorage> subscribers = new List<SecurityStorage>(entitySet);
    		}
 
			if(changes.Count > 0)
			{
			    bool handled;

				FileSystemVShellDataContext.OnEntitiesSaving02(sender, changes, setName, out handled);
				
				foreach(SecurityStorage entity in changes)
			        entity.IsDataInitializing = false;
			}
    	}
    	
    	private void OnSecurityEntriesAssigning(ScriptibleEntity sender, ref System.Data.Linq.EntitySet<SecurityStorage> entitySet, string setName)
    	{
    		List<SecurityStorage> changes = entitySet.ToList();
    			
    		HandlingResult result = HandlingResult.UnHandled;
    				
    		if(Handler != null)
    			Handler.NotifySecurityStorageAssigning(this, ref entitySet, changes, ref result);
    				
    		if(result != HandlingResult.Handled)
    		{
    			List<SecurityStorage> subscribers = new List<SecurityStorage>(entitySet);
    		}
    		
			if(changes.Count > 0)
			{
			    bool  handled;

				FileSystemVShellDataContext.OnEntitiesSavingByRef02(sender, ref changes, setName, out handled);
				
				foreach(SecurityStorage entity in changes)
			        entity.IsDataInitializing = false;
			}
    	}
    	
		public override event PropertyChangingEventHandler PropertyChanging
		{
		    add
		    {
		        System.ComponentModel.PropertyChangingEventHandler previous;

		        System.ComponentModel.PropertyChangingEventHandler current = this.propertyChanging;

		        PropertyChangingEventHandler combined;

		        do
		        {
		            previous = current;

		            combined = (PropertyChangingEventHandler)System.Delegate.Combine(previous, value);

		            current = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangingEventHandler>(ref this.propertyChanging, combined, previous);
		        }

		        while ((object)current != (object)previous);
		    }

		    remove
		    {
		        System.ComponentModel.PropertyChangingEventHandler previous;

		        System.ComponentModel.PropertyChangingEventHandler current = this.propertyChanging;

		        PropertyChangingEventHandler combined;

		        do
		        {
		            previous = current;

		            combined = (PropertyChangingEventHandler)System.Delegate.Remove(previous, value);

		            current = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangingEventHandler>(ref this.propertyChanging, combined, previous);
		        }

		        while ((object)current != (object)previous);
		    }
		}
		
		public override event PropertyChangedEventHandler PropertyChanged
		{
		    add
		    {
		        System.ComponentModel.PropertyChangedEventHandler previous;

		        System.ComponentModel.PropertyChangedEventHandler current = this.propertyChanged;

		        PropertyChangedEventHandler combined;

		        do
		        {
		            previous = current;

		            combined = (PropertyChangedEventHandler)System.Delegate.Combine(previous, value);

		            current = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref this.propertyChanged, combined, previous);
		        }

		        while ((object)current != (object)previous);
		    }

		    remove
		    {
		        System.ComponentModel.PropertyChangedEventHandler previous;

		        System.ComponentModel.PropertyChangedEventHandler current = this.propertyChanged;

		        PropertyChangedEventHandler combined;

		        do
		        {
		            previous = current;

		            combined = (PropertyChangedEventHandler)System.Delegate.Remove(previous, value);

		            current = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref this.propertyChanged, combined, previous);
		        }

		        while ((object)current != (object)previous);
		    }
		}

		protected virtual void OnPropertyChanging()
		{
			if ((this.propertyChanging != null))
			{
				this.propertyChanging(this, emptyChangingEventArgs);
			}
		}
		
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if ((this.propertyChanged != null))
            {
                this.propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="ContextID")]
		public override string Code
		{
			get
			{
				return this.code;
			}
			set
			{
				if ((this.code != value))
				{
					this.OnPropertyChanging();
					this.code = value;
					this.OnPropertyChanged("Code");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="ContextName")]
		public override string Label
		{
			get
			{
				return this.label;
			}
			set
			{
				if ((this.label != value))
				{
					this.OnPropertyChanging();
					this.label = value;
					this.OnPropertyChanged("Label");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="ApplEntry")]
		public EntitySet<ApplEntry> Entries
		{
			get
			{
				if ((this.entriesInitialized == false))
				{
					this.entriesInitialized = true;
					this.OnEntriesLoading(this, entries, "__99427874");
				}
				else if((this.EntriesStale == true))
				{
					this.OnEntriesLoading(this, entries, "__99427874");
				}
				this.EntriesStale = false;
				return this.entries;
			}
			set
			{
				if ((value == null))
				{
					this.entriesInitialized = false;
					this.entries.Clear();
				}
				else
				{
					if(this.entriesAssigned == false)
					{
						this.entriesAssigned = true;
						this.OnEntriesAssigning(this, ref value, "__99427874");
					}
					this.entries.Assign(value);
				}
			}
		}

        private void AttachEntry(ApplEntry entity)
		{
			this.OnPropertyChanging();
			entity.OwningContext = this;
		}
		
        private void DetachEntry(ApplEntry entity)
		{
			this.OnPropertyChanging();
			entity.OwningContext = null;
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="SecurityStorage")]
		public EntitySet<SecurityStorage> SecurityEntries
		{
			get
			{
				if ((this.securityEntriesInitialized == false))
				{
					this.securityEntriesInitialized = true;
					this.OnSecurityEntriesLoading(this, securityEntries, "__1868864390");
				}
				else if((this.SecurityEntriesStale == true))
				{
					this.OnSecurityEntriesLoading(this, securityEntries, "__1868864390");
				}
				this.SecurityEntriesStale = false;
				return this.securityEntries;
			}
			set
			{
				if ((value == null))
				{
					this.securityEntriesInitialized = false;
					this.securityEntries.Clear();
				}
				else
				{
					if(this.securityEntriesAssigned == false)
					{
						this.securityEntriesAssigned = true;
						this.OnSecurityEntriesAssigning(this, ref value, "__1868864390");
					}
					this.securityEntries.Assign(value);
				}
			}
		}

        private void AttachSecurityEntry(SecurityStorage entity)
		{
			this.OnPropertyChanging();
			entity.ApplicationContext = this;
		}
		
        private void DetachSecurityEntry(SecurityStorage entity)
		{
			this.OnPropertyChanging();
			entity.ApplicationContext = null;
		}
		
		public override ScriptibleEntity[] Parents
		{
			get
			{
				if(this.parents == null)
				{
					List<ScriptibleEntity> tempChildren = new List<ScriptibleEntity>();
					this.parents = tempChildren.ToArray();
				}
				return this.parents;
			}
			set
			{
				if(value == null) this.parents = null;
			}
		}
		
		public override ScriptibleEntity[] Children
		{
			get
			{
				if(this.children == null)
				{
					List<ScriptibleEntity> tempChildren = new List<ScriptibleEntity>();
					foreach(ApplEntry child in this.Entries) tempChildren.Add(child);
					foreach(SecurityStorage child in this.SecurityEntries) tempChildren.Add(child);
					this.children = tempChildren.ToArray();
				}
				return this.children;
			}
			set
			{
				if(value == null) this.children = null;
			}
		}

		public override void DetachFromParents()
		{ }

		public ApplContext Snapshot
		{
			get
			{
				return this.snapshotRef == null ? null : this.snapshotRef.Target as ApplContext;
			}
			set
			{
				this.snapshotRef = new WeakReference(value);
			}
		}
		
		public ApplContext CreateSnapshot(FileSystemVShellDataContext dataContext, bool preserveSource)
		{
			ApplContext snapshot = new ApplContext();
			this.CopySnapshotTo(dataContext, snapshot, preserveSource);
			
			return snapshot;
		}
		
		public void CopySnapshotTo(FileSystemVShellDataContext dataContext, ApplContext target, bool preserveSource)
		{
			this.CopyBaseStateTo(target);
			target.Code = this.code;
			target.Label = this.label;
			
			ApplEntry[] entryArray = this.Entries.ToArray();
			foreach(ApplEntry entry in entryArray)
			{
				ApplEntry2 entrySnapshot;
				if(!entry.IsVisited)
				{
					entrySnapshot = entry.CreateSnapshot(dataContext, preserveSource);
					entry.Snapshot = entrySnapshot;
					entry.IsVisited = true;

				}
				else entrySnapshot = entry.Snapshot;
				target.Entries.Add(entrySnapshot);
				
				entry.visitCount++;
				if(preserveSource == false && entry.visitCount == entry.Parents.Length) entry.DetachFromParents();
			}
			
			SecurityStorage[] storageArray = this.SecurityEntries.ToArray();
			foreach(SecurityStorage storage in storageArray)
			{
				SecurityStorage2 storageSnapshot;
				if(!storage.IsVisited)
				{
					storageSnapshot = storage.CreateSnapshot(dataContext, preserveSource);
					storage.Snapshot = storageSnapshot;
					storage.IsVisited = true;

				}
				else storageSnapshot = storage.Snapshot;
				target.SecondaryEntries.Add(storageSnapshot);
				
				storage.visitCount++;
				if(preserveSource == false && storage.visitCount == storage.Parents.Length) storage.DetachFromParents();
			}

			dataContext.ApplContexts.Attach(target);
		}
		
		public ChangeInterceptorBase Handler = null;
		
		private EntitySet<ApplEntry> entries = null;
		
		private bool entriesInitialized = false;
		
		public bool EntriesStale = false;
		
		private bool entriesAssigned = false;
		
		private EntitySet<SecurityStorage> securityEntries = null;
		
		private bool securityEntriesInitialized = false;
		
		public bool SecurityEntriesStale = false;
		
		private bool securityEntriesAssigned = false;
		
		private

        global::System.

        WeakReference weakValue = null;
		
		private object strongValue = null;
		
		private global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity[] parents = null;
		
		private global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity[] children = null;
		
		private

        global::System.

        WeakReference snapshotRef = null;
		
		public ApplContext2
		()
		{
			this.entries = new EntitySet<ApplEntry>(new Action<ApplEntry>(this.AttachEntry), new Action<ApplEntry>(this.DetachEntry));
			this.securityEntries = new EntitySet<SecurityStorage>(new Action<SecurityStorage>(this.AttachSecurityEntry), new Action<SecurityStorage>(this.DetachSecurityEntry));
			OnCreated();
		}

		public object CachedValue
		{
			get
			{
				if (this.strongValue != null)
					return this.strongValue;
				
				else
					return this.weakValue == null ? null : this.weakValue.Target;
			}
			set
			{
				if(value != null)
				{
					if(value.GetType().IsArray)
						this.strongValue = value;
					else
					{
						this.strongValue = null;
						this.weakValue = new WeakReference(value);
					}
				}
				else
				{
					this.strongValue = null;
					this.weakValue = null;
				}
			}
		}

		public bool IsDeferred
		{
			get
			{
				return false;
			}
		}
		
		public override

        global::System.

        String EntityKey
		{
			get
			{
				return this.Code.ToString();
			}
		}
	}

	public abstract class EntryBase2 : global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity
	{
		public abstract event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		public abstract event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		public abstract string EntryId
		{
			get;
			set;
		}
		
		public abstract string ContextId
		{
			get;
			set;
		}
		
		public abstract string DisplayName
		{
			get;
			set;
		}
		
		public abstract string EntryName
		{
			get;
			set;
		}
		
		public abstract global::GarreLix.FileSystem.Data.FileSystemVShellDB.NamedEntity2 Context
		{
			get;
		}
		
		public bool IsSameEntry(EntryBase2 other)
		{
			return this.EntryId == other.EntryId;
		}
		
		public virtual void CopyTo(EntryBase2 other)
		{
			this.CopyBaseStateTo(other);
			other.EntryId = this.EntryId;
			other.ContextId = this.ContextId;
			other.DisplayName = this.DisplayName;
			other.EntryName = this.EntryName;
		}
		
		public override void ResetVisited()
		{
			if(this.IsVisited==true)
			{
				this.IsVisited = false;
				this.visitCount = 0;
		#region C#
                foreach(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity child in this.Children) child.ResetVisited();
		#endregion
			}
		}
	}

	[global::System.Runtime.Serialization.DataContractAttribute(Name="ApplEntry")]
	public class ApplEntry : EntryBase2, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private System.ComponentModel.PropertyChangingEventHandler propertyChanging;

        private System.ComponentModel.PropertyChangedEventHandler propertyChanged;
		
		private

        global::System.

        WeakReference contextRef;

    	
		private string entryId;
		
		private string contextId;
		
		private string displayName;
		
		private string entryName;
		
		private

        global::System.

        WeakReference weakValue = null;
		
		private object strongValue = null;
		
		private global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity[] parents = null;
		
		private global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity[] children = null;
		
		private

        global::System.

        WeakReference snapshotRef = null;
		
		private void OnCreated()
		{
			GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.RaiseQuotaChange(this);
		}
		
		public ApplEntry()
		{
			this.contextRef = null;
			OnCreated();
		}

		public object CachedValue
		{
			get
			{
				if (this.strongValue != null)
					return this.strongValue;
				
				else
					return this.weakValue == null ? null : this.weakValue.Target;
			}
			set
			{
				if(value != null)
				{
					if(value.GetType().IsArray)
						this.strongValue = value;
					else
					{
						this.strongValue = null;
						this.weakValue = new WeakReference(value);
					}
				}
				else
				{
					this.strongValue = null;
					this.weakValue = null;
				}
			}
		}

		public bool IsDeferred
		{
			get
			{
				return false;
			}
		}
		
		public override

        global::System.

        String EntityKey
		{
			get
			{
				return this.EntryId.ToString();
			}
		}		
		
		public override event PropertyChangingEventHandler PropertyChanging
		{
		    add
		    {
		        System.ComponentModel.PropertyChangingEventHandler previous;

		        System.ComponentModel.PropertyChangingEventHandler current = this.propertyChanging;

		        PropertyChangingEventHandler combined;

		        do
		        {
		            previous = current;

		            combined = (PropertyChangingEventHandler)System.Delegate.Combine(previous, value);

		            current = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangingEventHandler>(ref this.propertyChanging, combined, previous);
		        }

		        while ((object)current != (object)previous);
		    }

		    remove
		    {
		        System.ComponentModel.PropertyChangingEventHandler previous;

		        System.ComponentModel.PropertyChangingEventHandler current = this.propertyChanging;

		        PropertyChangingEventHandler combined;

		        do
		        {
		            previous = current;

		            combined = (PropertyChangingEventHandler)System.Delegate.Remove(previous, value);

		            current = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangingEventHandler>(ref this.propertyChanging, combined, previous);
		        }

		        while ((object)current != (object)previous);
		    }
		}
		
		public override event PropertyChangedEventHandler PropertyChanged
		{
		    add
		    {
		        System.ComponentModel.PropertyChangedEventHandler previous;

		        System.ComponentModel.PropertyChangedEventHandler current = this.propertyChanged;

		        PropertyChangedEventHandler combined;

		        do
		        {
		            previous = current;

		            combined = (PropertyChangedEventHandler)System.Delegate.Combine(previous, value);

		            current = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref this.propertyChanged, combined, previous);
		        }

		        while ((object)current != (object)previous);
		    }

		    remove
		    {
		        System.ComponentModel.PropertyChangedEventHandler previous;

		        System.ComponentModel.PropertyChangedEventHandler current = this.propertyChanged;

		        PropertyChangedEventHandler combined;

		        do
		        {
		            previous = current;

		            combined = (PropertyChangedEventHandler)System.Delegate.Remove(previous, value);

		            current = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref this.propertyChanged, combined, previous);
		        }

		        while ((object)current != (object)previous);
		    }
		}

		protected virtual void OnPropertyChanging()
		{
			if ((this.propertyChanging != null))
			{
				this.propertyChanging(this, emptyChangingEventArgs);
			}
		}
		
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if ((this.propertyChanged != null))
            {
                this.propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AppEntryID")]
		public override string EntryId
		{
			get
			{
				return this.entryId;
			}
			set
			{
				if ((this.entryId != value))
				{
					this.OnPropertyChanging();
					this.entryId = value;
					this.OnPropertyChanged("EntryId");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="ApplCntxtID")]
		public override string ContextId
		{
			get
			{
				return this.contextId;
			}
			set
			{
				if ((this.contextId != value))
				{
					this.OnPropertyChanging();
					this.contextId = value;
					this.OnPropertyChanged("ContextId");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="EntryDisplayName")]
		public override string DisplayName
		{
			get
			{
				return this.displayName;
			}
			set
			{
				if ((this.displayName != value))
				{
					this.OnPropertyChanging();
					this.displayName = value;
					this.OnPropertyChanged("DisplayName");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="EntryName")]
		public override string EntryName
		{
			get
			{
				return this.entryName;
			}
			set
			{
				if ((this.entryName != value))
				{
					this.OnPropertyChanging();
					this.entryName = value;
					this.OnPropertyChanged("EntryName");
				}
			}
		}
		
		public global::GarreLix.FileSystem.Data.FileSystemVShellDB.ApplContext2 OwningContext
		{
			get
			{
				return this.contextRef == null ? null : this.contextRef.Target as ApplContext2;
			}
			set
			{
				if((this.contextRef == null && value != null) || (this.contextRef != null && (value == null || (this.contextRef.Target as ApplContext2) != value)))
				{
					this.OnPropertyChanging();
					this.contextRef = value != null ? new WeakReference(value) : null;
					this.OnPropertyChanged("OwningContext");
				}
			}
		}
		
		public override

        global::GarreLix.

        FileSystem.
        Data.

        FileSystemVShellDB.

        NamedEntity2

         Context

		{
			get
			{
				return this.OwningContext;
			}
		}

		public override ScriptibleEntity[] Parents
		{
			get
			{
				if(this.parents == null)
				{
					List<ScriptibleEntity> tempChildren = new List<ScriptibleEntity>();
					if(this.OwningContext != null) tempChildren.Add(this.OwningContext);
					this.parents = tempChildren.ToArray();
				}
				return this.parents;
			}
			set
			{
				if(value == null) this.parents = null;
			}
		}
		
		public override ScriptibleEntity[] Children
		{
			get
			{
				if(this.children == null)
				{
					List<ScriptibleEntity> tempChildren = new List<ScriptibleEntity>();
					this.children = tempChildren.ToArray();
				}
				return this.children;
			}
			set
			{
				if(value == null) this.children = null;
			}
		}

		public override void DetachFromParents()
		{
			ApplContext2 owningContext = this.OwningContext;
			if(owningContext != null) owningContext.Entries.Remove(this);
			this.OwningContext = null;
		}

		public ApplEntry2 Snapshot
		{
			get
			{
				return this.snapshotRef == null ? null : this.snapshotRef.Target as ApplEntry2;
			}
			set
			{
				this.snapshotRef = new WeakReference(value);
			}
		}
		
		public ApplEntry2 CreateSnapshot(FileSystemVShellDataContext dataContext, bool preserveSource)
		{
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.ApplEntry2 snapshot = new global::GarreLix.FileSystem.Data.FileSystemVShellDB.ApplEntry2();
			this.CopySnapshotTo(dataContext, snapshot, preserveSource);
			
			return snapshot;
		}
		
		public void CopySnapshotTo(FileSystemVShellDataContext dataContext, ApplEntry2 target, bool preserveSource)
		{
			this.CopyBaseStateTo(target);
			target.EntryId = this.EntryId;
			target.ContextId = this.ContextId;
			target.DisplayName = this.DisplayName;
			target.EntryName = this.EntryName;

			dataContext.ApplEntries.Attach(target);
		}
	}

	public abstract class ChangeHandlerBase8
	{
		#region .methods
        public virtual void OnChildEntityARemoving(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntity entity, System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileCustomAudioHandler> entitySet, List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileCustomAudioHandler> changes, ref HandlingResult result)
		{
		}
		
        public virtual void OnChildEntityAAssigning(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntity entity, ref System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileCustomAudioHandler> entitySet, List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileCustomAudioHandler> changes, ref HandlingResult result)
		{
		}

        public virtual void OnChildEntityBRemoving(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntity entity, System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileCustomDataHandler2> entitySet, List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileCustomDataHandler2> changes, ref HandlingResult result)
		{
		}
		
        public virtual void OnChildEntityBAssigning(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntity entity, ref System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileCustomDataHandler2> entitySet, List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileCustomDataHandler2> changes, ref HandlingResult result)
		{
		}

        public virtual void OnChildEntityCRemoving(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntity entity, System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.CustomImageHandler> entitySet, List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.CustomImageHandler> changes, ref HandlingResult result)
		{
		}
		
        public virtual void OnChildEntityCAssigning(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntity entity, ref System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.CustomImageHandler> entitySet, List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.CustomImageHandler> changes, ref HandlingResult result)
		{
		}

        public virtual void OnChildEntityDRemoving(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntity entity, System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.CustomVideoHandler> entitySet, List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.CustomVideoHandler> changes, ref HandlingResult result)
		{
		}
		
        public virtual void OnChildEntityDAssigning(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntity entity, ref System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.CustomVideoHandler> entitySet, List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.CustomVideoHandler> changes, ref HandlingResult result)
		{
		}

        public virtual void OnChildEntityERemoving(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntity entity, System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileCustomWebUrlHandler> entitySet, List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileCustomWebUrlHandler> changes, ref HandlingResult result)
		{
		}
		
        public virtual void OnChildEntityEAssigning(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntity entity, ref System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileCustomWebUrlHandler> entitySet, List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileCustomWebUrlHandler> changes, ref HandlingResult result)
		{
		}

        public virtual void OnChildEntityFRemoving(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntity entity, System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileExecutableHandler2> entitySet, List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileExecutableHandler2> changes, ref HandlingResult result)
		{
		}
		
        public virtual void OnChildEntityFAssigning(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntity entity, ref System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileExecutableHandler2> entitySet, List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileExecutableHandler2> changes, ref HandlingResult result)
		{
		}

        public virtual void OnChildEntityGRemoving(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntity entity, System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileLibraryHandler> entitySet, List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileLibraryHandler> changes, ref HandlingResult result)
		{
		}
		
        public virtual void OnChildEntityGAssigning(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntity entity, ref System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileLibraryHandler> entitySet, List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileLibraryHandler> changes, ref HandlingResult result)
		{
		}
		#endregion
	}

	public abstract partial class SecurityEntryBase : TableRecord
	{
		public abstract override event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		public abstract override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		public abstract string ApplId
		{
			get;
			set;
		}
		
		public abstract string ApplPath
		{
			get;
			set;
		}
		
		public abstract string DataAppName
		{
			get;
			set;
		}
		
		public abstract string FileExtSet
		{
			get;
			set;
		}
		
		public abstract string AppEdition
		{
			get;
			set;
		}
		
		public abstract string AppVersion
		{
			get;
			set;
		}
		
		public abstract global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileItemBase Container
		{
			get;
		}
		
		public bool HasSameApplId(SecurityEntryBase other)
		{
			return this.ApplId == other.ApplId;
		}
		
		public virtual void CopyValuesTo(SecurityEntryBase other)
		{
			this.CopyBaseStateTo(other);
			other.ApplId = this.ApplId;
			other.ApplPath = this.ApplPath;
			other.DataAppName = this.DataAppName;
			other.FileExtSet = this.FileExtSet;
			other.AppEdition = this.AppEdition;
			other.AppVersion = this.AppVersion;
		}
		
		public override void ResetVisited()
		{
			if(this.IsVisited==true)
			{
				this.IsVisited = false;
				this.visitCount = 0;
		#region C#
                foreach(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity child in this.Children) child.ResetVisited();
		#endregion
			}
		}
	}
}
