/*
 * Holds one agent record in memory as a data-contract entity that raises change notifications,
 * holds weak links to a Folder and a FolderEntry parent, and copies itself into a ShareRecord
 * attached to a FileSystemVShellDataContext. Each scalar setter raises PropertyChanging, writes
 * the field, then raises PropertyChanged, and does so only when the value differs. Parents is
 * built lazily from the two weak links and cached until null is assigned. CachedValue keeps arrays
 * strongly and other objects weakly. CreateRecord makes a ShareRecord and CopyToRecord fills it,
 * base state first, before attaching it to the context's Agent set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
    /// <summary>
    /// The DataMember names below differ from the property names (KeyName is written as AgentID,
    /// Checksum as AgentPath), so renaming a property does not change how it is serialized.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Name = "FileDataFeedAgent")]
	public class FileDataFeedAgent : FileItemBase2, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
	{
        /// <summary>
        /// Weak link behind Folder2; it does not keep the Folder alive, so Folder2 reads null once
        /// the target is collected.
        /// </summary>
        private System.WeakReference _FolderRef;

        /// <summary>
        /// Weak link behind Store, with the same lifetime rule as _FolderRef.
        /// </summary>
        private System.WeakReference _StoreRef;

        private string _KeyName;

        private string _Path;

        private string _Folder;

        private string _Tag;

        private string _Checksum;

        /// <summary>
        /// Runs from the constructor after the field initializers, so NotifyRecord19 receives the
        /// instance with every property still at its default.
        /// </summary>
        private void OnCreated()
        {
            FileSystemVShellDataContext.NotifyRecord19(this);
        }

        /// <summary>
        /// The getter tries HotRef first, then the weak target, and otherwise returns null. For
        /// example, assigning an int[] keeps it alive in HotRef, while assigning a string drops
        /// HotRef and holds the string only weakly, so a later read may return null after a
        /// collection. Assigning null clears both slots.
        /// </summary>
        public object CachedValue
        {
            get 
            {
                if (HotRef != null)
                    return HotRef;
                else if (WeakRef != null)
                    return WeakRef.Target;
                else
                    return null;
            }
            set
            {
                if (value != null)
                {
                    // Arrays go to the strong slot and WeakRef is left as it was, but the getter
                    // never reaches WeakRef while HotRef is set.
                    if (value.GetType().IsArray)
                        HotRef = value;
                    else
                    {
                        HotRef = null;
                        WeakRef = new WeakReference(value);
                    }
                }
                else
                {
                    HotRef = null;
                    WeakRef = null;
                }
            }
        }

        public bool IsReadOnly
        {
            // Always false; the setters here never refuse a write.
            get { return false; }
        }

        #region System.ComponentModel.INotifyPropertyChanging Members

        public override event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
        public override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A single shared args object with an empty property name is reused for every
        /// PropertyChanging, so handlers cannot tell which property is about to change;
        /// PropertyChanged does carry the name.
        /// </summary>
        private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(String.Empty);

        protected virtual void OnPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, FileDataFeedAgent.emptyChangingEventArgs);
            }
        }

        protected virtual void OnPropertyChanged( string propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        /// <summary>
        /// Calls ToString on KeyName, so KeyName must be set before this is read; a null KeyName
        /// throws NullReferenceException.
        /// </summary>
        public override string EntityKey
        {
            get { return this.KeyName.ToString(); }
        }

        #region Private Fields

        /// <summary>
        /// Weak slot for non-array values of CachedValue.
        /// </summary>
        private WeakReference WeakRef = null;

        /// <summary>
        /// Strong slot for array values of CachedValue; it is reset to null whenever a non-array
        /// value or null is cached.
        /// </summary>
        private object HotRef = null;

        /// <summary>
        /// Cache filled by the Parents getter; null means the next read rebuilds it.
        /// </summary>
        private ScriptibleEntity[] _Parents = null;

        private ScriptibleEntity[] _Children = null;

        private WeakReference _AgentRecordRef = null;

        #endregion

        public FileDataFeedAgent()
        {
            this._FolderRef = null;
            this._StoreRef = null;
            this.OnCreated();
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "AgentID")]
        public override System.String KeyName
        {
            get
            {
                return this._KeyName;
            }
            set
            {
                // String != compares by value, so assigning an equal string raises nothing;
                // setting the same name twice raises just one PropertyChanging/PropertyChanged
                // pair.
                if ((this._KeyName != value))
                {
                    this.OnPropertyChanging();
                    this._KeyName = value;
                    this.OnPropertyChanged("KeyName");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "FolderEntryID")]
        public override System.String Path
        {
            get
            {
                return this._Path;
            }
            set
            {
                if ((this._Path != value))
                {
                    this.OnPropertyChanging();
                    this._Path = value;
                    this.OnPropertyChanged("Path");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "FolderID")]
        public override System.String Folder
        {
            get
            {
                return this._Folder;
            }
            set
            {
                if ((this._Folder != value))
                {
                    this.OnPropertyChanging();
                    this._Folder = value;
                    this.OnPropertyChanged("Folder");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "AgentName")]
        public override System.String Tag
        {
            get
            {
                return this._Tag;
            }
            set
            {
                if ((this._Tag != value))
                {
                    this.OnPropertyChanging();
                    this._Tag = value;
                    this.OnPropertyChanged("Tag");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "AgentPath")]
        public override System.String Checksum
        {
            get
            {
                return this._Checksum;
            }
            set
            {
                if ((this._Checksum != value))
                {
                    this.OnPropertyChanging();
                    this._Checksum = value;
                    this.OnPropertyChanged("Checksum");
                }
            }
        }

        public Folder Folder2
        {
            get
            {
                return this._FolderRef == null ? 
                    null : 
                    this._FolderRef.Target as Folder;
            }
            set
            {
                // A change happens in three cases: no link and a non-null value; a link and a null
                // value; or a link whose current target is not the value. A collected target reads
                // as null, so assigning any Folder then counts as a change, while assigning null
                // when no link exists raises nothing.
                if ((this._FolderRef == null && value != null) || (this._FolderRef != null && (value == null || (this._FolderRef.Target as Folder) != value)))
                {
                    this.OnPropertyChanging();
                    // Each change wraps the value in a new WeakReference instead of retargeting
                    // the old one.
                    this._FolderRef = value != null ? new WeakReference(value) : null;
                    this.OnPropertyChanged("Folder2");
                }
            }
        }

        /// <summary>
        /// Exposes Folder2 as the base handler, so it also reads null once the Folder is collected.
        /// </summary>
        public override FileEntity Handler
        {
            get { return this.Folder2; }
        }

        public FolderEntry Store
        {
            get
            {
                return this._StoreRef == null ? 
                    null : 
                    this._StoreRef.Target as FolderEntry;
            }
            set
            {
                // Same change test as Folder2, applied to the FolderEntry link.
                if ((this._StoreRef == null && value != null) || (this._StoreRef != null && (value == null || (this._StoreRef.Target as FolderEntry) != value)))
                {
                    this.OnPropertyChanging();
                    this._StoreRef = value != null ? new WeakReference(value) : null;
                    this.OnPropertyChanged("Store");
                }
            }
        }

        public override RecordBase Link
        {
            get { return this.Store; }
        }

        public override ScriptibleEntity[] Parents
        {
            get
            {
                // Built once and then cached. With Folder2 and Store both live the array is
                // [Folder2, Store]; with only Store live it is [Store]; with neither it is empty.
                // Later changes to the links are not picked up until null is assigned.
                if (this._Parents == null)
                {
                    System.Collections.Generic.List<ScriptibleEntity> _TempList = new System.Collections.Generic.List<ScriptibleEntity>();

                    if (this.Folder2 != null)
                        _TempList.Add(this.Folder2);
                    if (this.Store != null)
                        _TempList.Add(this.Store);

                    this._Parents = _TempList.ToArray();
                }

                return this._Parents;
            }
            set
            {
                // Only null is accepted, and it drops the cache; any non-null array is ignored.
                if (value == null)
                    this._Parents = null;
            }
        }

        public override ScriptibleEntity[] Children
        {
            get
            {
                // Always an empty array, built on first read and then cached.
                if (this._Children == null)
                {
                    System.Collections.Generic.List<ScriptibleEntity> _TempList = new System.Collections.Generic.List<ScriptibleEntity>();

                    this._Children = _TempList.ToArray();
                }

                return this._Children;
            }
            set
            {
                if (value == null)
                    this._Children = null;
            }
        }

        public override void DetachFromParents()
        {
            // A Folder2 or Store that is unset or collected is skipped. Each link is used to
            // reach its parent's collection before it is cleared, so the removal must come before
            // the assignment of null.
            Folder folder2 = this.Folder2;
            if (folder2 != null)
                folder2.FileDataFeedAgents.Remove(this);
            this.Folder2 = null;
            FolderEntry store = this.Store;
            if (store != null)
                store.FileDataFeedAgents.Remove(this);
            this.Store = null;
        }

        public ShareRecord AgentRecord
        {
            get
            {
                return this._AgentRecordRef == null ? 
                    null : 
                    this._AgentRecordRef.Target as ShareRecord;
            }
            set
            {
                // Each assignment makes a new WeakReference, even for null, so the getter returns
                // null for a null or collected target.
                this._AgentRecordRef = new WeakReference(value);
            }
        }

        /// <summary>
        /// Returns a new ShareRecord that CopyToRecord has already filled and attached to _dc; deep
        /// is passed through.
        /// </summary>
        public ShareRecord CreateRecord(FileSystemVShellDataContext _dc, bool deep)
        {
            ShareRecord __Agent = new ShareRecord();

            this.CopyToRecord(_dc, __Agent, deep);

            return __Agent;
        }

        public void CopyToRecord(FileSystemVShellDataContext _dc, ShareRecord record, bool deep)
        {
            // Base state is copied first, then the five scalar values; Attach on _dc.Agent comes
            // last, so the record is registered only once every field is copied.
            this.CopyBaseStateTo(record);

            record.KeyName = this.KeyName;
            record.Path = this.Path;
            record.Folder = this.Folder;
            record.Tag = this.Tag;
            record.Checksum = this.Checksum;

            _dc.Agent.Attach(record);
        }
    }
}
