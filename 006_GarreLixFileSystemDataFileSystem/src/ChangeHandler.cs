/*
 * Provides overridable hooks for supplying records for a Folder2's related sets. Each hook
 * receives the owning Folder2, the current EntitySet, a list to append changed records to, and a
 * HandlingResult passed by reference. The base versions do nothing, so a hook that is not
 * overridden leaves the list empty and the result as the caller set it. Subclasses override only
 * the sets they need.
 */
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq.Expressions;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	public abstract class ChangeHandler
	{
		
		public virtual void ProcessEntries(Folder2 entity, EntitySet<FileBackupStore> entities, List<FileBackupStore> changes, ref HandlingResult handlingResult)
		{
		}
		
		public virtual void ProcessRelations(Folder2 entity, EntitySet<ShareRecord> entities, List<ShareRecord> changes, ref HandlingResult handlingResult)
		{
		}
		
		public virtual void ProcessMirrors(Folder2 entity, EntitySet<PermissionRecord> entities, List<PermissionRecord> changes, ref HandlingResult handlingResult)
		{
		}
		
		public virtual void ProcessLinks(Folder2 entity, EntitySet<PermissionRecord> entities, List<PermissionRecord> changes, ref HandlingResult handlingResult)
		{
		}
		
		public virtual void ProcessItems(Folder2 entity, EntitySet<Folder2> entities, List<Folder2> changes, ref HandlingResult handlingResult)
		{
		}
		
		public virtual void ProcessIEItems(Folder2 entity, EntitySet<NoteRecord> entities, List<NoteRecord> changes, ref HandlingResult handlingResult)
		{
		}
		
		public virtual void ProcessTargets(Folder2 entity, EntitySet<FolderNote> entities, List<FolderNote> changes, ref HandlingResult handlingResult)
		{
		}
	}
}
