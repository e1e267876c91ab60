using System;
using System.Collections.Generic;
using System.Linq;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Data;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.ComponentModel;
    using System.Threading;
    using System;

    /// <summary>
    /// The DataContract name drops the "2", so serialized instances carry the name
    /// AccessSecurityDomain, and the mapped members use the upper-case "ID" names given in their
    /// DataMember attributes.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Name="AccessSecurityDomain")]
    public class AccessSecurityDomain2 : EntryRecord, INotifyPropertyChanging, INotifyPropertyChanged
    {
        
        /// <summary>
        /// One shared instance is created once and reused for every changing notification,
        /// whichever property is changing, so raising the event allocates nothing.
        /// </summary>
        private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(String.Empty);
        
        private event PropertyChangingEventHandler propertyChanging;
        
        private event PropertyChangedEventHandler propertyChanged;
        
        /// <summary>
        /// Parent and Child are held weakly, so this entity does not keep them alive; once either
        /// is collected, its property reads as null.
        /// </summary>
        private WeakReference parentRef;
        
        private WeakReference childRef;

		private string assocId;

		private string accessId;

		private string groupId;

		private bool available;

		private System.Data.Linq.Binary accessData;

		private string encodingType;
        
        /// <summary>
        /// The constructor runs this last, after both weak links are cleared, so the data context
        /// is notified about an entity that has no links yet.
        /// </summary>
        private void OnCreated()
        {
            FileSystemVShellDataContext.RaiseLinkChange(this);
        }
        
        public object CachedValue
        {
            get
            {
                // An array is returned first if one is held; otherwise the weak target is
                // returned, which is null once the object has been collected or when nothing was
                // cached.
                return ((cachedArrayValue != null) ? cachedArrayValue : ((cachedWeakValue == null) ? null : cachedWeakValue.Target));
            }
            set
            {
                if ((value != null))
                {
                    // Arrays are held strongly and anything else only weakly. For example, caching
                    // an int[] keeps it until it is replaced, while a cached string can disappear
                    // after a collection and make the getter return null.
                    if (value.GetType().IsArray)
                    {
                        cachedArrayValue = value;
                    }
                    else
                    {
                        // The array slot is cleared here so that the getter, which checks it
                        // first, cannot keep returning an earlier array instead of the new weak
                        // value.
                        cachedArrayValue = null;
                        cachedWeakValue = new WeakReference(value);
                    }
                }
                else
                {
                    cachedArrayValue = null;
                    cachedWeakValue = null;
                }
            }
        }

        public bool IsReadOnly
        {
            get {
                return false;
            }
        }
        
        public override event PropertyChangingEventHandler PropertyChanging
        {
            add
            {
                PropertyChangingEventHandler d;
                // This is a lock-free add: it combines the handler into a snapshot and swaps it in
                // only if the field still holds that snapshot. If another thread changed the field
                // in between, the exchange returns the newer value and the loop retries with it.
                PropertyChangingEventHandler k = propertyChanging;
                PropertyChangingEventHandler v;
                do
                {
                    d = k;
                    v = ((PropertyChangingEventHandler)(Delegate.Combine(d, value)));
                    k = Interlocked.CompareExchange(ref this.propertyChanging, v, d);
                } while ((k != d));
            }
            remove
            {
                PropertyChangingEventHandler d;
                // This is the lock-free counterpart for removal; removing a handler that was never
                // added leaves the list unchanged.
                PropertyChangingEventHandler k = propertyChanging;
                PropertyChangingEventHandler v;
                do
                {
                    d = k;
                    v = ((PropertyChangingEventHandler)(Delegate.Remove(d, value)));
                    k = Interlocked.CompareExchange(ref this.propertyChanging, v, d);
                } while ((k != d));
            }
        }
        
        public override event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler d;
                PropertyChangedEventHandler k = propertyChanged;
                PropertyChangedEventHandler v;
                do
                {
                    d = k;
                    v = ((PropertyChangedEventHandler)(Delegate.Combine(d, value)));
                    k = Interlocked.CompareExchange(ref this.propertyChanged, v, d);
                } while ((k != d));
            }
            remove
            {
                PropertyChangedEventHandler d;
                PropertyChangedEventHandler k = propertyChanged;
                PropertyChangedEventHandler v;
                do
                {
                    d = k;
                    v = ((PropertyChangedEventHandler)(Delegate.Remove(d, value)));
                    k = Interlocked.CompareExchange(ref this.propertyChanged, v, d);
                } while ((k != d));
            }
        }

        protected virtual void OnPropertyChanging()
        {
            // The handler list is tested before the call, so no subscriber means no event and no
            // exception.
            if ((this.propertyChanging != null))
            {
                this.propertyChanging(this, emptyChangingEventArgs);
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if ((this.propertyChanged != null))
            {
                // A new args object is built for each call so that listeners receive the name of
                // the property that changed.
                this.propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public override string EntityKey
        {
            get
            {
                // AssocId must be set before this is read, because a null AssocId makes the
                // ToString call throw NullReferenceException.
                return this.AssocId.ToString();
            }
        }
        
        private System.WeakReference cachedWeakValue = null;
        
        private object cachedArrayValue = null;
        
        private bool isLoaded = false;
        
        /// <summary>
        /// The callback set here is what TryLoad invokes to fill this entity.
        /// </summary>
        public Action<AccessSecurityDomain2> Loader = null;
        
        private ScriptibleEntity[] parents = null;
        
        private ScriptibleEntity[] children = null;

        private System.WeakReference recordRef = null;
        
        public AccessSecurityDomain2()
        {
            this.parentRef = null;
            this.childRef = null;
            this.OnCreated();
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="AssocID")]
        public override string AssocId
        {
            get
            {
                return this.assocId;
            }
            set
            {
                // Events fire only when the value really differs, with changing raised before the
                // field is written and changed after, so assigning the current value again is
                // silent. The same pattern is used by each mapped property below.
                if ((this.assocId != value))
                {
                    this.OnPropertyChanging();
                    this.assocId = value;
                    this.OnPropertyChanged("AssocId");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="AccessID")]
        public override string AccessId
        {
            get
            {
                return this.accessId;
            }
            set
            {
                if ((this.accessId != value))
                {
                    this.OnPropertyChanging();
                    this.accessId = value;
                    this.OnPropertyChanged("AccessId");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="GroupID")]
        public override string GroupId
        {
            get
            {
                return this.groupId;
            }
            set
            {
                // Like the other mapped properties, GroupId raises the change events, so
                // listeners see it change.
                if ((this.groupId != value))
                {
                    this.OnPropertyChanging();
                    this.groupId = value;
                    this.OnPropertyChanged("GroupId");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="Available")]
        public override bool Available
        {
            get
            {
                return this.available;
            }
            set
            {
                if ((this.available != value))
                {
                    this.OnPropertyChanging();
                    this.available = value;
                    this.OnPropertyChanged("Available");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="AccessData")]
        public override global::System.Data.Linq.Binary AccessData
        {
            get
            {
                return this.accessData;
            }
            set
            {
                if ((this.accessData != value))
                {
                    this.OnPropertyChanging();
                    this.accessData = value;
                    this.OnPropertyChanged("AccessData");
                }
            }
        }
        
        public bool IsLoaded
        {
            get
            {
                return this.isLoaded;
            }
            set
            {
                this.isLoaded = value;
            }
        }
        
        public bool TryLoad()
        {
            if ((this.Loader != null))
            {
                // Loader runs at most once until IsLoaded is set back to false. If Loader throws,
                // isLoaded stays false and the next call tries again.
                if ((this.isLoaded == false))
                {
                    this.Loader(this);
                    this.isLoaded = true;
                }
                // The method returns true whenever a Loader exists, even when no load ran on this
                // call, and false without one, whatever IsLoaded says.
                return true;
            }
            else
            {
                return false;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="EncodingType")]
        public override string EncodingType
        {
            get
            {
                return this.encodingType;
            }
            set
            {
                if ((this.encodingType != value))
                {
                    this.OnPropertyChanging();
                    this.encodingType = value;
                    this.OnPropertyChanged("EncodingType");
                }
            }
        }
        
        public AccessSecurityRecord Parent
        {
            get
            {
				return ((this.parentRef == null) ? null : (this.parentRef.Target as AccessSecurityRecord));
			}
			set
			{
                // Events fire when the link goes from unset to set, from set to unset, or to an
                // object other than the current target. Assigning the same live object does
                // nothing, while assigning null to a link whose target was collected still clears
                // the reference and raises both events.
                if (((this.parentRef == null) && (value != null))
                            || ((this.parentRef != null) && ((value == null) || (value != (this.parentRef.Target as AccessSecurityRecord)))))
                {
                    this.OnPropertyChanging();
                    this.parentRef = ((value != null) ? new WeakReference(value) : null);
                    this.OnPropertyChanged("Parent");
                }
			}
		}
        
        public override DataRecordBase AccessRef
        {
            get
            {
                // The weakly held parent is exposed here through the base type, so it is null if
                // unset or collected.
                return this.Parent;
            }
        }
        
        public SecurityDomain2 Child
        {
            get
            {
				return ((this.childRef == null) ? null : (this.childRef.Target as SecurityDomain2));
			}
			set
			{
                // The same transition rules as Parent apply, but for the SecurityDomain2 link.
                if (((this.childRef == null) && (value != null))
                            || ((this.childRef != null) && ((value == null) || (value != (this.childRef.Target as SecurityDomain2)))))
                {
                    this.OnPropertyChanging();
                    this.childRef = ((value != null) ? new WeakReference(value) : null);
                    this.OnPropertyChanged("Child");
                }
			}
		}
        
        public override SiteEntityBase GroupRef
        {
            get
            {
                // The weakly held child is exposed here through the base type.
                return this.Child;
            }
        }
        
        public override ScriptibleEntity[] Parents
        {
            get
            {
                // The list is built on first read and then cached: Parent comes first, then Child,
                // giving zero to two entries, and only links that are alive at that moment are
                // included.
                if ((parents == null))
                {
                    List<ScriptibleEntity> tmp = new List<ScriptibleEntity>();
                    if ((Parent != null))
                    {
                        tmp.Add(Parent);
                    }
                    if ((Child != null))
                    {
                        tmp.Add(Child);
                    }
                    this.parents = tmp.ToArray();
                }
                return this.parents;
            }
            set
            {
                // Only a null assignment has an effect: it drops the cache so that the next read
                // rebuilds the list from the current links. A non-null value is ignored.
                if ((value == null))
                {
                    this.parents = null;
                }
            }
        }
        
        public override ScriptibleEntity[] Children
        {
            get
            {
                if ((children == null))
                {
                    List<ScriptibleEntity> tmp = new List<ScriptibleEntity>();
                    // The cached result is an empty array; as with Parents, assigning null clears
                    // it.
                    this.children = tmp.ToArray();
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
        
        /// <summary>
        /// A Parent or Child that is unset or collected is skipped. Each entity is removed from its
        /// owner's collection before the weak link is cleared, because afterwards the owner can no
        /// longer be reached.
        /// </summary>
        public override void DetachFromParents()
        {
            // Each link is read once into a local so that the same object is used both for the
            // removal and for the null check.
            AccessSecurityRecord parent = this.Parent;
            if ((parent != null)) parent.AccessSecurityDomains.Remove(this);
            this.Parent = null;
            SecurityDomain2 child = this.Child;
            if ((child != null)) child.AccessDomains.Remove(this);
            this.Child = null;
        }

        public AccessSecurityDomain Record {
            get { return recordRef == null? null: recordRef.Target as AccessSecurityDomain;}

            // Every assignment wraps the value, null included, and a wrapped null makes the getter
            // return null. The record is held weakly, like the Parent and Child links.
            set { recordRef = new WeakReference(value); }

        }
        
        public AccessSecurityDomain CreateRecord(FileSystemVShellDataContext context, Boolean recursive)
        {
            // A fresh record is filled by CopyTo, which also attaches it to the context, so the
            // caller gets an entity the context already tracks.
            AccessSecurityDomain target = new AccessSecurityDomain();
            this.CopyTo(context, target,recursive);
            return target;
        }
        
        public void CopyTo(FileSystemVShellDataContext context, AccessSecurityDomain target,Boolean recursive)
        {
            // The base state is copied first, then the six mapped fields, and the target is
            // attached only after all of them are set, so the context tracks the finished values.
            this.CopyBaseStateTo(target);
			target.AssocId = this.AssocId;
			target.AccessId = this.AccessId;
			target.GroupId = this.GroupId;
			target.Available = this.Available;
			target.AccessData = this.AccessData;
            target.EncodingType = this.EncodingType;
            // Attaching registers the target with the context's AccessSecurityDomains table as an
            // existing entity rather than queuing it as an insert.
            context.AccessSecurityDomains.Attach(target);
            return;
        }
    }
    
    /// <summary>
    /// Each hook is an empty virtual method, so a subclass overrides only the associations it
    /// handles. The calls come in Attach/Set pairs for four related entity types, with the pending
    /// changes list and a result passed by reference.
    /// </summary>
    public abstract class AssociationSyncBase2 : object
    {
        
        #region Extensibility Method Definitions
        
        public virtual void AttachRecords(AccountSystem2 entity, EntitySet<AccessIdentity> entities, global::System.Collections.Generic.List<AccessIdentity> changes, ref HandlingResult result) { }

        /// <summary>
        /// The entity set is passed by reference, so an override of a Set hook can replace the
        /// whole collection and not just edit it.
        /// </summary>
        public virtual void SetRecords(AccountSystem2 entity, ref EntitySet<AccessIdentity> entities, global::System.Collections.Generic.List<AccessIdentity> changes, ref HandlingResult result) { }
        
        public virtual void AttachSecondary(AccountSystem2 entity, EntitySet<AccessRole> entities, global::System.Collections.Generic.List<AccessRole> changes, ref HandlingResult result) { }

        public virtual void SetSecondary(AccountSystem2 entity, ref EntitySet<AccessRole> entities, global::System.Collections.Generic.List<AccessRole> changes, ref HandlingResult result) { }
        
        public virtual void AttachThird(AccountSystem2 entity, EntitySet<GlobalIdentity2> entities, global::System.Collections.Generic.List<GlobalIdentity2> changes, ref HandlingResult result) { }

        public virtual void SetThird(AccountSystem2 entity, ref EntitySet<GlobalIdentity2> entities, global::System.Collections.Generic.List<GlobalIdentity2> changes, ref HandlingResult result) { }
        
        public virtual void AttachFourth(AccountSystem2 entity, EntitySet<SecurityStorage> entities, global::System.Collections.Generic.List<SecurityStorage> changes, ref HandlingResult result) { }

        public virtual void SetFourth(AccountSystem2 entity, ref EntitySet<SecurityStorage> entities, global::System.Collections.Generic.List<SecurityStorage> changes, ref HandlingResult result) { }
        #endregion
    }
    
    public abstract class NamedEntity : ScriptibleEntity
    {
        /// <summary>
        /// These abstract events are what the PropertyChanging and PropertyChanged overrides in
        /// derived entities, such as AccessSecurityDomain2 above, implement.
        /// </summary>
        public abstract event PropertyChangingEventHandler PropertyChanging;

        public abstract event PropertyChangedEventHandler PropertyChanged;

        public abstract string Key
        {
            get;
            set;
        }

        public abstract string Label
        {
            get;
            set;
        }

        public bool HasSameKey(NamedEntity other)
        {
            // Keys are compared by string value, and two null keys count as equal. A null argument
            // throws NullReferenceException when its Key is read.
            return (Key == other.Key);
        }

        public virtual void CopyInto(NamedEntity other)
        {
            // The base state is copied before Key and Label, so derived overrides that call this
            // get both layers.
            CopyBaseStateTo(other);
            other.Key = Key;
            other.Label = Label;
        }

        public override void ResetVisited()
        {
            // Unvisited nodes end the walk. Because the flag is cleared before recursing, a cycle
            // that leads back here finds it false and stops, so each node in the cycle is reset
            // once.
            if (IsVisited)
            {
                IsVisited = false;
                // The count is reset together with the flag so that a later traversal starts from
                // zero.
                visitCount = 0;
                foreach (ScriptibleEntity child in Children)
                {
                    child.ResetVisited();
                }
            }
        }
    }
}
