/*
 * Reconciles a folder's special-folder children with the names of Environment.SpecialFolder. Each
 * name is matched first to a child in the given set, then to an entry in the shared store, and
 * only then created. New folders go into the changes list and the shared store, and also into the
 * pending insert table when submitting is on. Children left unmatched are marked deleted.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;

namespace GarreLix.FileSystem.VShell.DataProviders {
	public class SpecialFolderProvider : GarreLix.FileSystem.Data.FileSystemVShellDB.FolderProviderBase2 {
        public override void SyncSpecialFolders(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntity owner,global::System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntity2> items,global::System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntity2> changes,ref global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result) {
            // Working copy of the current children. Each one matched to a special-folder name is
            // taken out, and whatever is left at the end is treated as stale.
            var remaining=new global::System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntity2>(items);
            global::System.String[] folderNames=global::System.Enum.GetNames(typeof(global::System.Environment.SpecialFolder));
            foreach(var folderName in folderNames) {
                // SingleOrDefault throws if two children of this owner share a name, so names must
                // be unique per owner.
                global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntity2 folder = items.Where(item=>item.ParentId==owner.NodeId && item.Name==folderName).SingleOrDefault();
                if(folder == null) {
                    folder = global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.EntryStore.SpecialFolders.Where(item=>item.ParentId==owner.NodeId && item.Name==folderName).SingleOrDefault();
                    if(folder == null) {
                        folder=new global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntity2();
                        folder.IsFromConfig = false;
                        // Whether the new folder is persisted follows ShouldSubmit, the same flag
                        // that decides the InsertOnSubmit call below.
                        folder.IsPersisted = DataContext.ShouldSubmit;
                        folder.FolderId = System.Guid.NewGuid().ToString();
                        folder.ParentId = owner.NodeId;
                        folder.Name = folderName;
                        folder.ParentFolder = owner;
                        changes.Add(folder);
                        global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.EntryStore.SpecialFolders.Add(folder);
                        if(DataContext.ShouldSubmit)
                            global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.EntryStore.SpecialFolderTable.InsertOnSubmit(folder);
                    }
                    // A folder reused from the shared store is added to the set but not to
                    // changes; only newly built folders are reported.
                    items.Add(folder);
                }
                else
                    remaining.Remove(folder);
                // A folder previously marked deleted is revived once its name is seen again.
                if(folder.IsDeleted)folder.IsDeleted = false;
            }
            foreach(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntity2 stale in remaining) {
                global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntity2 deleted=stale;
                deleted.IsDeleted = true;
                changes.Add(deleted);
            }
        }
	}
}
