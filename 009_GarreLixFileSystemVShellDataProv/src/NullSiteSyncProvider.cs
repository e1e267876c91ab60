/*
 * Supplies a do-nothing site sync provider whose two overrides never read the site, the entity set
 * or the change list.
 */
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Collections.Concurrent;

namespace GarreLix.FileSystem.VShell.DataProviders
{
    public class NullSiteSyncProvider : VDiskSyncProviderBase
{
	public override void SyncSiteVDisks(SiteContext site, System.Data.Linq.EntitySet<AssociatedEntity> entities, List<AssociatedEntity> changes, ref HandlingResult result)
	{
		// Only the result is written, so callers see the step as finished with no changes queued.
		result = HandlingResult.Completed;
	}

	public override void SyncSiteZones(SiteContext site, System.Data.Linq.EntitySet<ZoneEntity> entities, List<ZoneEntity> changes, ref HandlingResult result)
	{
		result = HandlingResult.Completed;
	}
    }
}
