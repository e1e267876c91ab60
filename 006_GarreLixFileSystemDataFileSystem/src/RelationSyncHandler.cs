/*
 * Defines a base for handlers that each receive a ChangeItem21 together with one of its related
 * EntitySet collections and a list of records of the same type, with one virtual method per record
 * type. Every method body is empty, so a subclass overrides only the record types it cares about
 * and the rest do nothing. The result is passed by ref, which lets an override replace the
 * caller's HandlingResult.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
    using System.Data.Linq;
    using System.Collections.Generic;
    
    
    /// <summary>
    /// Abstract even though it declares no abstract members, so it cannot be created directly, yet
    /// a subclass is not forced to override anything.
    /// </summary>
    public abstract class RelationSyncHandler
    {
        
        /// <summary>
        /// The default leaves entitySet, changes and result untouched, so the caller's
        /// HandlingResult comes back unchanged.
        /// </summary>
        public virtual void ProcessDocumentsFirst(ChangeItem21 entity, EntitySet<DocumentRecord> entitySet, System.Collections.Generic.List<DocumentRecord> changes, ref HandlingResult result)
        {
            
        }
        
        public virtual void ProcessDocumentsSecond(ChangeItem21 entity, EntitySet<DocumentRecord> entitySet, System.Collections.Generic.List<DocumentRecord> changes, ref HandlingResult result)
        {
            
        }
        
        public virtual void ProcessPermissions(ChangeItem21 entity, EntitySet<PermissionRecord> entitySet, System.Collections.Generic.List<PermissionRecord> changes, ref HandlingResult result)
        {
            
        }
        
        public virtual void ProcessVersions(ChangeItem21 entity, EntitySet<VersionRecord> entitySet, System.Collections.Generic.List<VersionRecord> changes, ref HandlingResult result)
        {
            
        }
        
        public virtual void ProcessShares(ChangeItem21 entity, EntitySet<ShareRecord> entitySet, System.Collections.Generic.List<ShareRecord> changes, ref HandlingResult result)
        {
            
        }
        
        public virtual void ProcessTags(ChangeItem21 entity, EntitySet<TagRecord> entitySet, System.Collections.Generic.List<TagRecord> changes, ref HandlingResult result)
        {
            
        }
        
        /// <summary>
        /// Here the related records are ChangeItem21 instances, the same type as entity.
        /// </summary>
        public virtual void ProcessSubfolders(ChangeItem21 entity, EntitySet<ChangeItem21> entitySet, System.Collections.Generic.List<ChangeItem21> changes, ref HandlingResult result)
        {
            
        }
        
        public virtual void ProcessLocks(ChangeItem21 entity, EntitySet<LockRecord> entitySet, System.Collections.Generic.List<LockRecord> changes, ref HandlingResult result)
        {
            
        }
        
        public virtual void ProcessAudits(ChangeItem21 entity, EntitySet<AuditRecord> entitySet, System.Collections.Generic.List<AuditRecord> changes, ref HandlingResult result)
        {
            
        }
        
        /// <summary>
        /// As with every method here, the default neither reads nor modifies any argument.
        /// </summary>
        public virtual void ProcessNotes(ChangeItem21 entity, EntitySet<NoteRecord> entitySet, System.Collections.Generic.List<NoteRecord> changes, ref HandlingResult result)
        {
            
        }
    }
}
