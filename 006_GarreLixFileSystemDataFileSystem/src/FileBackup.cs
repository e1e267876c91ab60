/*
 * Holds one backup record: six scalar fields that raise change notifications, and links to an
 * owning store and two file nodes that are kept only through weak references. Each setter acts
 * only when the new value differs, calling OnPropertyChanging before it writes the field and
 * OnPropertyChanged after. Parents is built on first read from whichever links are still alive and
 * is cached until its setter receives null. DetachFromParents takes the record out of each
 * parent's collection. CreateCopy and CopyTo copy the scalar fields onto a new FileBackup2 and
 * attach that object to the given data context.
 */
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
	using System.Runtime.Serialization;

	/// <summary>
	/// The data-contract names differ from the property names: Label serializes as StoreID, Summary
	/// as SavedFileID and Comment as VersionInfo. Renaming a property leaves the serialized form
	/// unchanged, but editing a Name argument changes it.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(Name="FileBackup")]
	public class FileBackup : FileRecordBase, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with an empty property name is passed to every PropertyChanging
		/// notification, so a listener cannot tell from it which property is about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		private string recordKey;
		
		private string fileId;
		
		private string label;
		
		private string summary;
		
		private System.DateTime timestamp;
		
		private string comment;
		
		/// <summary>
		/// Weak reference to the owning FileBackupStore2. The record does not keep its store alive,
		/// so Entry reads null once the store has been collected, even though this field stays
		/// non-null.
		/// </summary>
		private System.WeakReference entryRef;

		/// <summary>
		/// Weak link to the FileNode behind Source, read back through PrimaryLink and Parents.
		/// </summary>
		private System.WeakReference sourceRef;

		/// <summary>
		/// Weak link to the FileNode behind Target, read back through SecondaryLink and Parents.
		/// </summary>
		private System.WeakReference targetRef;
		/// <summary>
		/// Weak holder used by Value for any non-array object.
		/// </summary>
		private System.WeakReference valueRef = null;

		/// <summary>
		/// Strong holder used by Value only for array values, and the getter checks it first.
		/// </summary>
		private object valueHolder = null;

		/// <summary>
		/// Cache for Parents. Null means the next read rebuilds it from the current links.
		/// </summary>
		private ScriptibleEntity[] parents = null;

		private ScriptibleEntity[] children = null;

		/// <summary>
		/// Weak reference to a FileBackup2, so the snapshot can be collected and Snapshot then
		/// reads null.
		/// </summary>
		private System.WeakReference snapshotRef = null;

		#region 扩展点

        private void OnCreated()
        {
            // Every new instance is reported to the data context from the constructor, after the
            // three links have been set to null.
            FileSystemVShellDataContext.RaiseSectorChange(this);
        }

		#endregion

		public FileBackup()
		{
			entryRef = null;
			sourceRef = null;
			targetRef = null;
			OnCreated();
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="BackupID")]
		public override string RecordKey
		{
			get
			{
				return this.recordKey;
			}
			set
			{
				// Strings compare by value, so assigning an equal key raises no events.
				if ((this.recordKey != value))
				{
					this.OnPropertyChanging();
					this.recordKey = value;
					this.OnPropertyChanged("RecordKey");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="FileID")]
		public override string FileId
		{
			get
			{
				return this.fileId;
			}
			set
			{
				if ((this.fileId != value))
				{
					this.OnPropertyChanging();
					this.fileId = value;
					this.OnPropertyChanged("FileId");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="StoreID")]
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
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="SavedFileID")]
		public override string Summary
		{
			get
			{
				return this.summary;
			}
			set
			{
				if ((this.summary != value))
				{
					this.OnPropertyChanging();
					this.summary = value;
					this.OnPropertyChanged("Summary");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="BackupDate")]
		public override System.DateTime Timestamp
		{
			get
			{
				return this.timestamp;
			}
			set
			{
				// DateTime compares by value, so reassigning the same instant raises nothing.
				if ((this.timestamp != value))
				{
					this.OnPropertyChanging();
					this.timestamp = value;
					this.OnPropertyChanged("Timestamp");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="VersionInfo")]
		public override string Comment
		{
			get
			{
				return this.comment;
			}
			set
			{
				if ((this.comment != value))
				{
					this.OnPropertyChanging();
					this.comment = value;
					this.OnPropertyChanged("Comment");
				}
			}
		}
		
        #region 领域

        /// <summary>
        /// An array is held strongly. Any other object is held only weakly, so a later read can
        /// return null once nothing else references it. Assigning null clears both holders.
        /// Example: after assigning an int[], the getter returns that array. After assigning a
        /// plain object that has no other references, the getter can return null.
        /// </summary>
        public object Value {
            get {
                if (valueHolder != null) return valueHolder; else return (valueRef == null) ? null : valueRef.Target;
            }
            set {
                if (value != null) { if (value.GetType().IsArray) valueHolder = value; else { valueHolder = null; valueRef = new System.WeakReference(value); } }
                else { valueHolder = null; valueRef = null; }
            }
        }

        public bool IsReadOnly { get { return false; } }

        #endregion

		#region INotifyPropertyChanging, INotifyPropertyChanged

		/// <summary>
		/// Add and remove use a compare-and-swap loop. Each pass combines or removes the handler
		/// against a snapshot of the field and retries if another thread replaced the field in the
		/// meantime, so concurrent subscriptions do not overwrite each other. OnPropertyChanging
		/// sends the shared empty-name args, and OnPropertyChanged creates args that name the
		/// property.
		/// </summary>
		private PropertyChangingEventHandler propertyChangingHandler;      private PropertyChangedEventHandler propertyChangedHandler;                                      public override event PropertyChangingEventHandler PropertyChanging                                       {                                          add {                                              PropertyChangingEventHandler current = propertyChangingHandler;                                              PropertyChangingEventHandler previous;                                              do {                                                  previous = current;                                                  PropertyChangingEventHandler updated = ( PropertyChangingEventHandler )System.Delegate.Combine( ( System.Delegate )previous , ( System.Delegate )value );                                                  current = System.Threading.Interlocked.CompareExchange<PropertyChangingEventHandler>( ref propertyChangingHandler , updated , previous );                                              }                                              while ( ( object )current != ( object )previous );                                          }                                           remove {                                              PropertyChangingEventHandler current = propertyChangingHandler;                                              PropertyChangingEventHandler previous;                                              do {                                                  previous = current;                                                  PropertyChangingEventHandler updated = ( PropertyChangingEventHandler )System.Delegate.Remove( ( System.Delegate )previous , ( System.Delegate )value );                                                  current = System.Threading.Interlocked.CompareExchange<PropertyChangingEventHandler>( ref propertyChangingHandler , updated , previous );                                              }                                              while ( ( object )current != ( object )previous );                                          }                                      }            public override event PropertyChangedEventHandler PropertyChanged                                   {                                       add {                                           PropertyChangedEventHandler current = propertyChangedHandler;                                           PropertyChangedEventHandler previous;                                           do {                                               previous = current;                                               PropertyChangedEventHandler updated = ( PropertyChangedEventHandler )System.Delegate.Combine( ( System.Delegate )previous , ( System.Delegate )value );                                               current = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>( ref propertyChangedHandler , updated , previous );                                           }                                           while ( ( object )current != ( object )previous );                                       }                                        remove {                                           PropertyChangedEventHandler current = propertyChangedHandler;                                           PropertyChangedEventHandler previous;                                           do {                                               previous = current;                                               PropertyChangedEventHandler updated = ( PropertyChangedEventHandler )System.Delegate.Remove( ( System.Delegate )previous , ( System.Delegate )value );                                               current = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>( ref propertyChangedHandler , updated , previous );                                           }                                           while ( ( object )current != ( object )previous );                                       }                                   }                protected virtual void OnPropertyChanging ( ) {                                            if ( ( object )propertyChangingHandler != null ) {                                                propertyChangingHandler.Invoke( this , emptyChangingEventArgs );                                            }                                        }                        protected virtual void OnPropertyChanged ( string propertyName ) {                                     if ( ( object )propertyChangedHandler != null ) {                                         propertyChangedHandler.Invoke( this , new PropertyChangedEventArgs( propertyName ) );                                     }                                  }

		#endregion

        public override string EntityKey {
            get {
                // Calling ToString on a null RecordKey throws NullReferenceException.
                return this.RecordKey.ToString();
            }
        }

        public FileBackupStore2 Entry {
            get
            {
                return this.entryRef == null ? null : this.entryRef.Target as FileBackupStore2;
            }
            set
            {
				// Events fire when an empty link is set, when a set link is cleared, or when the
				// link is pointed at a different object, compared by reference. If the old target
				// was collected, entryRef is still non-null, so assigning null or any object fires
				// the events. Assigning the same live object again fires nothing.
				if (((this.entryRef == null && value != null) || (this.entryRef != null && (value == null || (object)(this.entryRef.Target as FileBackupStore2) != (object)value))))
				{
                    this.OnPropertyChanging();
                    // Every change wraps the value in a new WeakReference, so the store is never
                    // held strongly here.
                    this.entryRef = value != null ? new System.WeakReference(value) : null;
                    this.OnPropertyChanged("Entry");
                }
            }
        }

        /// <summary>
        /// Exposes Entry as the base store type and returns null whenever Entry does.
        /// </summary>
        public override StoreRecordBase OwnerLink {
            get {
                return this.Entry;
            }
        }
        
        public FileNode Source {
            get
            {
                return this.sourceRef == null ? null : this.sourceRef.Target as FileNode;
            }
            set
            {
				if (((this.sourceRef == null && value != null) || (this.sourceRef != null && (value == null || (object)(this.sourceRef.Target as FileNode) != (object)value))))
				{
                    this.OnPropertyChanging();
                    this.sourceRef = value != null ? new System.WeakReference(value) : null;
                    this.OnPropertyChanged("Source");
                }
            }
        }

        public override FileRecordBase2 PrimaryLink {
            get {
                return this.Source;
            }
        }

        public FileNode Target {
            get
            {
                return this.targetRef == null ? null : this.targetRef.Target as FileNode;
            }
            set
            {
				if (((this.targetRef == null && value != null) || (this.targetRef != null && (value == null || (object)(this.targetRef.Target as FileNode) != (object)value))))
				{
                    this.OnPropertyChanging();
                    this.targetRef = value != null ? new System.WeakReference(value) : null;
                    this.OnPropertyChanged("Target");
                }
            }
        }

        public override FileRecordBase2 SecondaryLink {
            get {
                return this.Target;
            }
        }

        /// <summary>
        /// Built once in the order Entry, Source, Target, skipping links that are unset or
        /// collected. Example: if Entry is set, Source is collected and Target is set, the array
        /// holds two items. The cache does not follow later link changes until the setter receives
        /// null, and a non-null value given to the setter is ignored.
        /// </summary>
        public override ScriptibleEntity[] Parents {
            get {
                if (parents == null) {
                    var list = new System.Collections.Generic.List<ScriptibleEntity>();
                    if (Entry != null) list.Add(Entry);
                    if (Source != null) list.Add(Source);
                    if (Target != null) list.Add(Target);

                    parents = list.ToArray();
                }
                return parents;
            }
            set {
                if (value == null) parents = null;
            }
        }

        /// <summary>
        /// This record never has children, so the first read caches an empty array.
        /// </summary>
        public override ScriptibleEntity[] Children {
            get {
                if (children == null) {
                    var list = new System.Collections.Generic.List<ScriptibleEntity>();
                    children = list.ToArray();
                }
                return children;
            }
            set {
                if (value == null) children = null;
            }
        }

        public override void DetachFromParents() {
            // Each parent's collection is reached through the link, so the removal must come
            // before the link is cleared. A parent that is unset or collected is skipped.
            FileBackupStore2 entry = this.Entry;
            if (entry != null) entry.FileBackups.Remove(this);
            Entry = null;
            FileNode source = this.Source;
            if (source != null) source.FileLinks.Remove(this);
            Source = null;
            FileNode target = this.Target;
            if (target != null) target.BackLinks.Remove(this);
            Target = null;
        }

        /// <summary>
        /// The getter returns null if nothing was assigned or if the snapshot has been collected.
        /// </summary>
        public FileBackup2 Snapshot {
            get {
                return snapshotRef == null ? null : snapshotRef.Target as FileBackup2;
            }
            set {
                // Every assignment replaces the weak reference, null included, and the getter then
                // reports null.
                snapshotRef = new System.WeakReference(value);
            }
        }

        /// <summary>
        /// Returns a new FileBackup2 filled by CopyTo, so the copy is already attached to the
        /// context when it is returned.
        /// </summary>
        public FileBackup2 CreateCopy ( FileSystemVShellDataContext context , bool keepSource ) {
				FileBackup2 copy = new FileBackup2();
				CopyTo( context , copy , keepSource );
				return copy;
			}

		/// <summary>
		/// Copies the base state first and then the six scalar fields. The Entry, Source and Target
		/// links are not copied.
		/// </summary>
		public void CopyTo ( FileSystemVShellDataContext context , FileBackup2 target , bool keepSource ) {
				CopyBaseStateTo( target );
				target.RecordKey = RecordKey;
				target.FileId = FileId;
				target.Label = Label;
				target.Summary = Summary;
				target.Timestamp = Timestamp;
				target.Comment = Comment;
				// The attach comes after every field has been set, so the context receives the
				// target with its values already filled in.
				context._41885294.Attach( target );
			}
	}
}
