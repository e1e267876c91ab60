/*
 * Defines AccessAccountDomain, an entity that links an AccessAccount (Group) with a
 * SecurityDomain2 (Account2) and carries six scalar fields, each of which raises change
 * notifications when it changes. It holds its owner, related entities and snapshot through weak
 * references, loads itself lazily through a caller-supplied delegate, and caches its Parents and
 * Children arrays until they are cleared. CopyTo and CreateCopy move its state into an
 * AccessAccountDomain2 and attach that copy to a FileSystemVShellDataContext. The file also
 * declares EntityAssociationHooks, a base of empty overridable callbacks for the related sets of
 * an AccessIdentity. It also declares AccountRecordBase, an abstract record with copying and a
 * recursive reset of visit state.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Data;
using System.Data.SqlClient;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.Linq.SqlClient;
using System.Collections.Generic;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
    #region Entities

    [global::System.Runtime.Serialization.DataContractAttribute(Name = "AccessAccountDomain")]
    public class AccessAccountDomain : FolderEntryBase, INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// Shared by every instance and every property, so each PropertyChanging event carries an
        /// empty property name instead of the property being set.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        /// <summary>
        /// Non-array owners are held weakly, so they can be garbage collected while this entity is
        /// still alive, and Owner then reads as null.
        /// </summary>
        private WeakReference ownerRef;

        /// <summary>
        /// Array owners are kept here by a strong reference and take priority over ownerRef in the
        /// Owner getter.
        /// </summary>
        private object ownerArray;
        private bool isLoaded;

        private string entryId;
        private string accountId;
        private string folderName;
        private bool isHidden;
        private string description;
        private string path;

        /// <summary>
        /// Called by TryLoad with this entity to fill in its state; it can be null, in which case
        /// TryLoad does nothing.
        /// </summary>
        public Action<AccessAccountDomain> Loader;
        public bool IsLoaded { get { return isLoaded; } set { isLoaded = value; } }
        /// <summary>
        /// Returns true whenever a Loader is set, whether it ran on this call or on an earlier one.
        /// The Loader runs at most once until IsLoaded is set back to false.
        /// </summary>
        public bool TryLoad()
        {
            if(Loader != null)
            {
                if (!isLoaded)
                {
                    Loader(this);

                    // Set only after Loader returns, so if Loader throws, the entity stays
                    // unloaded and the next TryLoad calls it again.
                    isLoaded = true;
                }

                return true;
            }
            else return false;
        }

        public object Owner
        {
            get
            {
                if(ownerArray != null) return ownerArray;
                else return ownerRef == null ? null : ownerRef.Target;
            }
            set
            {
                if(value != null)
                {
                    // An array replaces any earlier owner without clearing ownerRef. The getter
                    // checks ownerArray first, so the old weak target is hidden rather than
                    // returned.
                    if(value.GetType().IsArray) ownerArray = value;
                    else { ownerArray = null; ownerRef = new WeakReference(value); }
                }
                else
                {
                    ownerArray = null;

                    ownerRef = null;
                }
            }
        }

        public bool IsReadOnly { get { return false; } }

        /// <summary>
        /// Runs from the constructor, so every new instance is reported through the context's
        /// static RaiseDocumentChange.
        /// </summary>
        private void OnCreated()
        {
            FileSystemVShellDataContext.RaiseDocumentChange(this);
        }

        public AccessAccountDomain()
        {
            this.groupRef = null;
            this.account2Ref = null;
            OnCreated();
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "AssocID")]
        public override string EntryId
        {
            get
            {
                return this.entryId;
            }
            set
            {
                // Assigning the same value raises no events; string != compares by value, so an
                // equal but distinct string counts as no change.
                if((this.entryId != value))
                {
                    // PropertyChanging fires before the field changes and PropertyChanged after,
                    // so listeners can read the old value in the first event and the new value in
                    // the second.
                    this.RaisePropertyChanging();
                    this.entryId = value;
                    this.RaisePropertyChanged("EntryId");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "AccountID")]
        public override string AccountID
        {
            get
            {
                return this.accountId;
            }
            set
            {
                if((this.accountId != value))
                {
                    this.RaisePropertyChanging();
                    this.accountId = value;
                    this.RaisePropertyChanged("AccountID");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "GroupID")]
        public override string FolderName
        {
            get
            {
                return this.folderName;
            }
            set
            {
                if((this.folderName != value))
                {
                    this.RaisePropertyChanging();
                    this.folderName = value;
                    this.RaisePropertyChanged("FolderName");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "Available")]
        public override bool IsHidden
        {
            get
            {
                return this.isHidden;
            }
            set
            {
                if((this.isHidden != value))
                {
                    this.RaisePropertyChanging();
                    this.isHidden = value;
                    this.RaisePropertyChanged("IsHidden");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "AcountData")]
        public override string Description
        {
            get
            {
                return this.description;
            }
            set
            {
                if((this.description != value))
                {
                    this.RaisePropertyChanging();
                    this.description = value;
                    this.RaisePropertyChanged("Description");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "EncodingType")]
        public override string Path
        {
            get
            {
                return this.path;
            }
            set
            {
                if((this.path != value))
                {
                    this.RaisePropertyChanging();
                    this.path = value;
                    this.RaisePropertyChanged("Path");
                }
            }
        }

        public override event PropertyChangingEventHandler PropertyChanging;

        public override event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Takes no property name and always passes the shared empty-name args;
        /// RaisePropertyChanged, by contrast, builds a new args object with the name on each call.
        /// </summary>
        protected virtual void RaisePropertyChanging()
        {
            if((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        protected virtual void RaisePropertyChanged(string propertyName)
        {
            if((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Throws NullReferenceException when EntryId is null, since ToString is called on it
        /// directly.
        /// </summary>
        public override string EntityKey { get { return this.EntryId.ToString(); } }

        /// <summary>
        /// Reads as null both when no group was set and when the weakly held group has been
        /// collected.
        /// </summary>
        public AccessAccount Group
        {
            get
            {
                return this.groupRef == null ? null : groupRef.Target as AccessAccount;
            }
            set
            {
                // Raises events when going from null to a group, from a group to null, or to a
                // different group. With groupRef set but its target collected, assigning null
                // still passes the test and clears the reference; reassigning the current live
                // group raises nothing.
                if((groupRef == null && value != null) || (groupRef != null && (value == null || (groupRef.Target as AccessAccount) != value)))
                {
                    this.RaisePropertyChanging();
                    this.groupRef = value != null ? new WeakReference(value) : null;
                    this.RaisePropertyChanged("Group");
                }
            }
        }

        private WeakReference groupRef;

        public override AccessAccountBase Account { get { return Group; } }

        /// <summary>
        /// Weakly held, like Group, and reads null once its target is collected; the setter applies
        /// the same change test and the same events.
        /// </summary>
        public SecurityDomain2 Account2
        {
            get
            {
                return this.account2Ref == null ? null : account2Ref.Target as SecurityDomain2;
            }
            set
            {
                if((account2Ref == null && value != null) || (account2Ref != null && (value == null || (account2Ref.Target as SecurityDomain2) != value)))
                {
                    this.RaisePropertyChanging();
                    this.account2Ref = value != null ? new WeakReference(value) : null;
                    this.RaisePropertyChanged("Account2");
                }
            }
        }

        private WeakReference account2Ref;

        public override SiteEntityBase Folder { get { return Account2; } }

        private ScriptibleEntity[] parents = null;

        /// <summary>
        /// Built on first read from whichever of Group and Account2 are live, which gives zero to
        /// two entries. It is then cached, so later changes to either reference are not reflected
        /// until the cache is cleared.
        /// </summary>
        public override ScriptibleEntity[] Parents
        {
            get
            {
                if(parents == null)
                {
                    List<ScriptibleEntity> tmp = new List<ScriptibleEntity>();

                    if(Group != null) tmp.Add(Group);
                    if(Account2 != null) tmp.Add(Account2);

                    parents = tmp.ToArray();
                }

                return parents;
            }
            // Only null is accepted, and it clears the cache; any other assigned array is ignored.
            set { if(value == null) parents = null; }
        }

        private ScriptibleEntity[] children = null;

        /// <summary>
        /// Cached in the same way as Parents; assigning null clears the cache and any other value
        /// is ignored.
        /// </summary>
        public override ScriptibleEntity[] Children
        {
            get
            {
                if(children == null)
                {
                    List<ScriptibleEntity> tmp = new List<ScriptibleEntity>();

                    children = tmp.ToArray();
                }

                return children;
            }
            set { if(value == null) children = null; }
        }

        /// <summary>
        /// The setter wraps even a null value, so the Snapshot getter then returns null because the
        /// reference has no target.
        /// </summary>
        private WeakReference snapshotRef;

        /// <summary>
        /// A Group or Account2 that is unset or collected is skipped. Each entity is removed from
        /// its parent's collection before the reference is cleared, because the getter returns
        /// null after that.
        /// </summary>
        public override void DetachFromParents()
        {
            AccessAccount group = Group;
            if(group != null) group.Domains.Remove(this);
            // Assigning null raises Group's change events only if a reference was held.
            Group = null;

            SecurityDomain2 account2 = Account2;
            if(account2 != null) account2.AccessAccounts.Remove(this);
            Account2 = null;
        }

        public AccessAccountDomain2 Snapshot
        {
            get
            {
                return snapshotRef == null ? null : snapshotRef.Target as AccessAccountDomain2;
            }
            set
            {
                snapshotRef = new WeakReference(value);
            }
        }

        /// <summary>
        /// Builds a new AccessAccountDomain2 on each call and returns it already attached to the
        /// context by CopyTo.
        /// </summary>
        public AccessAccountDomain2 CreateCopy(FileSystemVShellDataContext context, bool recursive)
        {
            AccessAccountDomain2 copy = new AccessAccountDomain2();
            CopyTo(context, copy, recursive);

            return copy;
        }

        public void CopyTo(FileSystemVShellDataContext context, AccessAccountDomain2 target, bool recursive)
        {
            // Copies the base state first, then the six scalar fields; each assignment goes
            // through the target's own setters, so the target raises its own change events.
            CopyBaseStateTo(target);
            target.EntryId = EntryId;
            target.AccountID = AccountID;
            target.FolderName = FolderName;
            target.IsHidden = IsHidden;
            target.Description = Description;
            target.Path = Path;

            // Attach registers the target with the context's AccessAccountDomain2 table, so the
            // copy must not already be tracked by that context.
            context.AccessAccountDomain2Table.Attach(target);
        }
    }

    /// <summary>
    /// Each Insert and Replace pair covers one related set of an AccessIdentity. The base methods
    /// do nothing and leave result unchanged, so a subclass overrides only the callbacks it needs.
    /// </summary>
    public abstract class EntityAssociationHooks
    {
        public virtual void InsertGroup(AccessIdentity entity, System.Data.Linq.EntitySet<AccessAccount> relatedSet, System.Collections.Generic.List<AccessAccount> changes, ref HandlingResult result) { }

        /// <summary>
        /// relatedSet is passed by ref in the Replace variants, so an override can swap in a
        /// different EntitySet; the Insert variants can only work on the set they are given.
        /// </summary>
        public virtual void ReplaceGroups(AccessIdentity entity, ref System.Data.Linq.EntitySet<AccessAccount> relatedSet, System.Collections.Generic.List<AccessAccount> changes, ref HandlingResult result) { }

        public virtual void InsertRelatedOne(AccessIdentity entity, System.Data.Linq.EntitySet<AccessSecurityRecord> relatedSet, System.Collections.Generic.List<AccessSecurityRecord> changes, ref HandlingResult result) { }

        public virtual void ReplaceRelatedOne(AccessIdentity entity, ref System.Data.Linq.EntitySet<AccessSecurityRecord> relatedSet, System.Collections.Generic.List<AccessSecurityRecord> changes, ref HandlingResult result) { }

        public virtual void InsertRelatedTwo(AccessIdentity entity, System.Data.Linq.EntitySet<FileNote2> relatedSet, System.Collections.Generic.List<FileNote2> changes, ref HandlingResult result) { }

        public virtual void ReplaceRelatedTwo(AccessIdentity entity, ref System.Data.Linq.EntitySet<FileNote2> relatedSet, System.Collections.Generic.List<FileNote2> changes, ref HandlingResult result) { }

        public virtual void InsertRelatedThree(AccessIdentity entity, System.Data.Linq.EntitySet<FolderEntryNote> relatedSet, System.Collections.Generic.List<FolderEntryNote> changes, ref HandlingResult result) { }

        public virtual void ReplaceRelatedThree(AccessIdentity entity, ref System.Data.Linq.EntitySet<FolderEntryNote> relatedSet, System.Collections.Generic.List<FolderEntryNote> changes, ref HandlingResult result) { }

        public virtual void InsertRelatedFour(AccessIdentity entity, System.Data.Linq.EntitySet<FolderNote2> relatedSet, System.Collections.Generic.List<FolderNote2> changes, ref HandlingResult result) { }

        public virtual void ReplaceRelatedFour(AccessIdentity entity, ref System.Data.Linq.EntitySet<FolderNote2> relatedSet, System.Collections.Generic.List<FolderNote2> changes, ref HandlingResult result) { }

        public virtual void InsertRelatedFive(AccessIdentity entity, System.Data.Linq.EntitySet<IdentityMap> relatedSet, System.Collections.Generic.List<IdentityMap> changes, ref HandlingResult result) { }

        public virtual void ReplaceRelatedFive(AccessIdentity entity, ref System.Data.Linq.EntitySet<IdentityMap> relatedSet, System.Collections.Generic.List<IdentityMap> changes, ref HandlingResult result) { }

        public virtual void InsertRelatedSix(AccessIdentity entity, System.Data.Linq.EntitySet<SecurityStorageLog> relatedSet, System.Collections.Generic.List<SecurityStorageLog> changes, ref HandlingResult result) { }

        public virtual void ReplaceRelatedSix(AccessIdentity entity, ref System.Data.Linq.EntitySet<SecurityStorageLog> relatedSet, System.Collections.Generic.List<SecurityStorageLog> changes, ref HandlingResult result) { }
    }
    public abstract class AccountRecordBase : TableRecord
    {
        public abstract override event PropertyChangingEventHandler PropertyChanging;

        public abstract override event PropertyChangedEventHandler PropertyChanged;

        public abstract string RecordKey { get; set; }

        public abstract string RecordName { get; set; }

        public abstract string RecordNote { get; set; }

        public abstract bool IsEnabled { get; set; }

        public abstract bool IsVisible { get; set; }

        public abstract System.Nullable<bool> IsPending { get; set; }

        public abstract NamedEntity Kind { get; }

        /// <summary>
        /// Compares keys by string value; two null keys count as equal, and a null other throws
        /// NullReferenceException.
        /// </summary>
        public bool HasSameKey(AccountRecordBase other) { return this.RecordKey == other.RecordKey; }

        /// <summary>
        /// Virtual so that subclasses can copy their extra fields after calling this one; it copies
        /// the base state first and then the six record values.
        /// </summary>
        public virtual void CopyValuesTo(AccountRecordBase target)
        {
            CopyBaseStateTo(target);
            target.RecordKey = this.RecordKey;
            target.RecordName = this.RecordName;
            target.RecordNote = this.RecordNote;
            target.IsEnabled = this.IsEnabled;
            target.IsVisible = this.IsVisible;
            target.IsPending = this.IsPending;
        }

        /// <summary>
        /// Acts only on a visited record and clears the flag before recursing, so a cycle through
        /// Children stops when it reaches a record that has already been reset.
        /// </summary>
        public override void ResetVisited()
        {
            if(this.IsVisited)
            {
                this.IsVisited = false;
                // The visit counter goes back to zero together with the flag, so the next
                // traversal starts counting fresh.
                this.visitCount = 0;
                foreach(ScriptibleEntity _otherEntity in this.Children)
                {
                    _otherEntity.ResetVisited();
                }
            }
        }
    }

    #endregion
}
