/*
 * Defines a base class of overridable hooks, each taking a PermissionRecord, one of its entity
 * sets, a list of changed items of that set's type and a HandlingResult passed by reference. Every
 * hook body here is empty, so a subclass overrides only the hooks it needs and the rest do
 * nothing.
 */
using System.Collections.Generic;
using System.Data.Linq;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// Abstract although it declares no abstract members, so it can only be used through a
	/// subclass; nine hooks handle additions and one handles a removal.
	/// </summary>
	public abstract class EntitySetHooks
	{
		/// <summary>
		/// Set A is the only one with both an add hook and a remove hook.
		/// </summary>
		public virtual void AddRelatedEntityA(PermissionRecord entity, EntitySet<FileBackup2> entitySet, List<FileBackup2> changes, ref HandlingResult result)
		{
		}

		/// <summary>
		/// HandlingResult is passed by ref, so an override can replace the caller's value, not just
		/// change its contents.
		/// </summary>
		public virtual void RemoveRelatedEntityA(PermissionRecord entity, EntitySet<FileBackup2> entitySet, List<FileBackup2> changes, ref HandlingResult result)
		{
		}

		public virtual void AddRelatedEntityB(PermissionRecord entity, EntitySet<TagRecord> entitySet, List<TagRecord> changes, ref HandlingResult result)
		{
		}

		public virtual void AddRelatedEntityC(PermissionRecord entity, EntitySet<FileNodeDataStream> entitySet, List<FileNodeDataStream> changes, ref HandlingResult result)
		{
		}

		public virtual void AddRelatedEntityD(PermissionRecord entity, EntitySet<FileNote> entitySet, List<FileNote> changes, ref HandlingResult result)
		{
		}

		public virtual void AddRelatedEntityE(PermissionRecord entity, EntitySet<FileApplication2> entitySet, List<FileApplication2> changes, ref HandlingResult result)
		{
		}

		public virtual void AddFileSystemEntry(PermissionRecord entity, EntitySet<FileBrowseable> entitySet, List<FileBrowseable> changes, ref HandlingResult result)
		{
		}

		public virtual void AddRelatedEntityG(PermissionRecord entity, EntitySet<FileImage> entitySet, List<FileImage> changes, ref HandlingResult result)
		{
		}

		public virtual void AddRelatedEntityH(PermissionRecord entity, EntitySet<FileMediaStream2> entitySet, List<FileMediaStream2> changes, ref HandlingResult result)
		{
		}

		public virtual void AddRelatedEntityI(PermissionRecord entity, EntitySet<FileMessage> entitySet, List<FileMessage> changes, ref HandlingResult result)
		{
		}
	}
}
