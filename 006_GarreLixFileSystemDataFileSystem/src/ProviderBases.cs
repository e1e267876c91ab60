using System.Collections.Generic;
using System.Data.Linq;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	// The data providers' bases (009). Each hook gets the owner, the owner's set and a list for the
	// members it adds or changes: the plain hook runs when the set is first read, the ByRef one when
	// the set is assigned. A hook does nothing by default and leaves the result untouched.

	/// <summary>
	/// Hooks of ViewModeProvider (009) for the sets it fills.
	/// </summary>
	public abstract class ViewProviderBase
	{
		public virtual void LoadViewModes(ContentTypeEntry owner, EntitySet<ViewEntry> entities, List<ViewEntry> changes, ref HandlingResult result)
		{
		}
	}

	/// <summary>
	/// Hooks of SpecialFolderProvider (009) for the sets it fills.
	/// </summary>
	public abstract class FolderProviderBase2
	{
		public virtual void SyncSpecialFolders(FolderEntity owner, EntitySet<FolderEntity2> entities, List<FolderEntity2> changes, ref HandlingResult result)
		{
		}
	}
}
