using System.IO;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.VShell.DataProviders
{
    /// <summary>
    /// The folder a backup category's store keeps its backups in, for the plug-in callback's version choice
    /// (VersionSelector lists that folder's versions).
    /// </summary>
    public static class BackupPathProvider
    {
        /// <summary>
        /// The first enabled store record of the category: its host folder's path joined with the record's
        /// root (StoreRecordBase.RootPath); null when the category has no enabled record.
        /// </summary>
        public static string GetPath(FolderCategory category)
        {
            BackupStoreRecord record = category.StoreGroups.SelectMany(d => d.Records).Where(d => ((StoreRecordBase)d).IsEnabled).FirstOrDefault();
            if (record == null)
                return null;
            string host = FilePathProvider.Path(record.Host);
            string root = ((StoreRecordBase)record).RootPath;
            return string.IsNullOrEmpty(root) ? host : Path.Combine(host, root);
        }
    }
}
