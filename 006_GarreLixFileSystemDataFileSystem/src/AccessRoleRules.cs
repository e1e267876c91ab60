/*
 * Hook class whose virtual methods do nothing; a subclass overrides them to add entries to changes
 * and set result to Handled when AccessRole loads or assigns folder entries.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Collections.Generic;
	using System.Data.Linq;

	public abstract class AccessRoleRules
	{
		public virtual void LoadEntryAccess(AccessRole entity, EntitySet<FolderEntryAccess> entries, List<FolderEntryAccess> changes, ref HandlingResult result)
		{
		}

		public virtual void AssignEntryAccess(AccessRole entity, ref EntitySet<FolderEntryAccess> entries, List<FolderEntryAccess> changes, ref HandlingResult result)
		{
		}
	}
}
