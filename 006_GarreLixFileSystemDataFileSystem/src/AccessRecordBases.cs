/*
 * Defines abstract bases for two record families and a set of overridable change hooks.
 * AccessRecordBase and IdentityRecordBase each declare abstract change events and fields. Each
 * compares two records by one key field, copies shared base state plus its own fields onto another
 * record, and clears visit marks down the child graph. ChangeHandlers supplies empty virtual hooks
 * that a subclass overrides to react when related records are added or changed.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

    public abstract class AccessRecordBase : ScriptibleEntity
    {
        public abstract event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

        public abstract event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// other must not be null; the string comparison is ordinal, and two null Codes count as
        /// equal.
        /// </summary>
        public bool HasSameCode(AccessRecordBase other)
        {
            return (this.Code == other.Code);
        }

        public abstract string Code
        {
            get;
            set;
        }

        public abstract string Title
        {
            get;
            set;
        }

        public abstract string Label
        {
            get;
            set;
        }

        public abstract string Description
        {
            get;
            set;
        }

        public abstract System.Nullable<int> KeyNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Values flow from this record onto other, not the reverse: base state is copied first
        /// through CopyBaseStateTo, then the five declared fields.
        /// </summary>
        public virtual void CopyFields(AccessRecordBase other)
        {
            this.CopyBaseStateTo(other);
            other.Code = this.Code;
            other.Title = this.Title;
            other.Label = this.Label;
            other.Description = this.Description;
            other.KeyNumber = this.KeyNumber;
        }

        /// <summary>
        /// Recursion only continues through records whose IsVisited is true, and it clears the flag
        /// before descending. A child reached through several parents is therefore reset once, and
        /// a cycle in Children ends. visitCount returns to zero so the next copy pass can count
        /// parents again.
        /// </summary>
        public override void ResetVisited()
        {
            if (this.IsVisited != true)
            {
                return;
            }
            this.IsVisited = false;
            this.visitCount = 0;
            foreach (var child in this.Children)
            {
                child.ResetVisited();
            }
        }
    }

    public abstract class IdentityRecordBase : TableRecord
    {
        public abstract override event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

        public abstract override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public bool HasSameAssocId(IdentityRecordBase other)
        {
            return (this.AssocId == other.AssocId);
        }

        public abstract string AssocId { get; set; }

        public abstract string GlobalId { get; set; }

        public abstract string LocalId { get; set; }

        public abstract string Note { get; set; }

        public abstract AccountRecordBase Group { get; }

        public abstract ItemBase Parent { get; }

        /// <summary>
        /// Same direction as AccessRecordBase.CopyFields, from this to other; the read-only Group
        /// and Parent links are not copied.
        /// </summary>
        public virtual void CopyFields(IdentityRecordBase other)
        {
            this.CopyBaseStateTo(other);
            other.AssocId = this.AssocId;
            other.GlobalId = this.GlobalId;
            other.LocalId = this.LocalId;
            other.Note = this.Note;
        }

        /// <summary>
        /// Same early return and reset order as AccessRecordBase.ResetVisited, for the identity
        /// record graph.
        /// </summary>
        public override void ResetVisited()
        {
            if (this.IsVisited != true)
            {
                return;
            }
            this.IsVisited = false;
            this.visitCount = 0;
            foreach (var child in this.Children)
            {
                child.ResetVisited();
            }
        }
    }

    /// <summary>
    /// Every hook is empty, so result and changes pass through untouched unless a subclass
    /// overrides it. The Changing variants take the entity set by ref so that an override can
    /// replace the set itself.
    /// </summary>
    public abstract class ChangeHandlers
    {
        public virtual void OnAccessSecurityItemAdding(RemoteSite entity, System.Data.Linq.EntitySet<AccessAccount> entities, System.Collections.Generic.List<AccessAccount> changes, ref HandlingResult result)
        {
        }

        public virtual void OnAccessSecurityItemChanging(RemoteSite entity, ref System.Data.Linq.EntitySet<AccessAccount> entities, System.Collections.Generic.List<AccessAccount> changes, ref HandlingResult result)
        {
        }

        public virtual void OnGroupMemberAdding(RemoteSite entity, System.Data.Linq.EntitySet<FolderEntry> entities, System.Collections.Generic.List<FolderEntry> changes, ref HandlingResult result)
        {
        }

        public virtual void OnGroupMemberChanging(RemoteSite entity, ref System.Data.Linq.EntitySet<FolderEntry> entities, System.Collections.Generic.List<FolderEntry> changes, ref HandlingResult result)
        {
        }

        public virtual void OnGroupRecordAdding(RemoteSite entity, System.Data.Linq.EntitySet<FolderRoot2> entities, System.Collections.Generic.List<FolderRoot2> changes, ref HandlingResult result)
        {
        }

        public virtual void OnGroupRecordChanging(RemoteSite entity, ref System.Data.Linq.EntitySet<FolderRoot2> entities, System.Collections.Generic.List<FolderRoot2> changes, ref HandlingResult result)
        {
        }
    }
}
