/*
 * Hook class for AccessSecurityRecord with load and assign methods for two entry sets; each
 * default does nothing, leaving changes and result as passed, so a subclass overrides only the
 * cases it handles.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Collections.Generic;
	using System.Data.Linq;

	public abstract class FolderRules
	{
		public virtual void LoadRelatedEntries(AccessSecurityRecord entity, EntitySet<AccessSecurityDomain2> entries, List<AccessSecurityDomain2> changes, ref HandlingResult result)
		{
		}

		public virtual void AssignRelatedEntries(AccessSecurityRecord entity, ref EntitySet<AccessSecurityDomain2> entries, List<AccessSecurityDomain2> changes, ref HandlingResult result)
		{
		}

		public virtual void LoadFolderEntries(AccessSecurityRecord entity, EntitySet<FolderEntryAccess> entries, List<FolderEntryAccess> changes, ref HandlingResult result)
		{
		}

		public virtual void AssignFolderEntries(AccessSecurityRecord entity, ref EntitySet<FolderEntryAccess> entries, List<FolderEntryAccess> changes, ref HandlingResult result)
		{
		}
	}
}
