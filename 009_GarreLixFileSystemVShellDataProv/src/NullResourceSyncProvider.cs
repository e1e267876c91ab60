/*
 * Supplies a do-nothing resource sync provider: both reset overrides leave the item, the entity
 * set and the change list untouched.
 */
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Collections.Concurrent;

namespace GarreLix.FileSystem.VShell.DataProviders
{
    public class NullResourceSyncProvider : ResourceSyncProviderBase
{
	public override void ResetVDiskSet(ITypedItem item, EntitySet<FolderGroup> entities, List<FolderGroup> changes, ref HandlingResult result)
	{
		// Reporting Completed with nothing queued lets the caller move on as if the reset had run.
		result = HandlingResult.Completed;
	}

	public override void ResetZoneSet(ITypedItem item, EntitySet<FolderRecord> entities, List<FolderRecord> changes, ref HandlingResult result)
	{
		result = HandlingResult.Completed;
	}
    }
}
