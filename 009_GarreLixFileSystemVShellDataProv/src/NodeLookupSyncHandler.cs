/*
 * Sync step for a folder's backup entries: it looks up the folder's primary XML node and reports
 * success without touching the entries or the changed list.
 */
using System.Xml;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Collections.Generic;
using System.Data.Linq;
namespace GarreLix.FileSystem.VShell.DataProviders
{
	public class NodeLookupSyncHandler : SyncHandlerBase
	{
		public override void SyncNodeEntries
		(FolderItem folder, EntitySet<BackupEntry> entries,
  List<BackupEntry> changed, ref HandlingResult result)
		{
			XmlNode node =
					ProviderExtensions.GetPrimaryNode(folder);
			result = HandlingResult.Success;
		}
	}
}
