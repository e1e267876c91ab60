/*
 * Supplies empty virtual hooks for changes to a Folder's relations, with one Loading and one
 * Assigning method for each related entity type. Each hook receives the owning Folder, the
 * relation's EntitySet and a change list, and can report through the ref HandlingResult. A
 * subclass overrides only the hooks it needs; every default leaves the set, the list and the
 * result untouched.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB {
    using System.Collections.Generic;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Linq.Expressions;
    using System.Runtime.Serialization.Json;

    public abstract class RelationChangeHandlerBase {
        /// <summary>
        /// Loading hooks get the set by value, so an override can change its members or fill
        /// changes but cannot swap the set itself.
        /// </summary>
        public virtual void OnHandlerLinksLoading(Folder entity, EntitySet<FileBackupStore2> entities, List<FileBackupStore2> changes, ref HandlingResult result) {
        }

        /// <summary>
        /// Assigning hooks get the set by ref, so an override can replace the whole set the caller
        /// goes on to use.
        /// </summary>
        public virtual void OnHandlerLinksAssigning(Folder entity, ref EntitySet<FileBackupStore2> entities, List<FileBackupStore2> changes, ref HandlingResult result) {
        }

        public virtual void OnHandlerTargetsLoading(Folder entity, EntitySet<FileDataFeedAgent> entities, List<FileDataFeedAgent> changes, ref HandlingResult result) {
        }

        public virtual void OnHandlerTargetsAssigning(Folder entity, ref EntitySet<FileDataFeedAgent> entities, List<FileDataFeedAgent> changes, ref HandlingResult result) {
        }

        public virtual void OnGraphLinksLoading(Folder entity, EntitySet<FileNode> entities, List<FileNode> changes, ref HandlingResult result) {
        }

        public virtual void OnGraphLinksAssigning(Folder entity, ref EntitySet<FileNode> entities, List<FileNode> changes, ref HandlingResult result) {
        }

        public virtual void OnReferenceLinksLoading(Folder entity, EntitySet<FileNode> entities, List<FileNode> changes, ref HandlingResult result) {
        }

        public virtual void OnReferenceLinksAssigning(Folder entity, ref EntitySet<FileNode> entities, List<FileNode> changes, ref HandlingResult result) {
        }

        /// <summary>
        /// The Folder-to-Folder pair covers a relation from a folder to other folders.
        /// </summary>
        public virtual void OnNodeChildrenLoading(Folder entity, EntitySet<Folder> entities, List<Folder> changes, ref HandlingResult result) {
        }

        public virtual void OnNodeChildrenAssigning(Folder entity, ref EntitySet<Folder> entities, List<Folder> changes, ref HandlingResult result) {
        }

        public virtual void OnReferenceTargetsLoading(Folder entity, EntitySet<FolderLink> entities, List<FolderLink> changes, ref HandlingResult result) {
        }

        public virtual void OnReferenceTargetsAssigning(Folder entity, ref EntitySet<FolderLink> entities, List<FolderLink> changes, ref HandlingResult result) {
        }

        public virtual void OnChildLinksLoading(Folder entity, EntitySet<FolderNote2> entities, List<FolderNote2> changes, ref HandlingResult result) {
        }

        public virtual void OnChildLinksAssigning(Folder entity, ref EntitySet<FolderNote2> entities, List<FolderNote2> changes, ref HandlingResult result) {
        }
    }
}
