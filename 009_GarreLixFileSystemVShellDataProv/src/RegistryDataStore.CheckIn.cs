using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.VShell.DataProviders
{
    /// <summary>
    /// The store's folder check-in, for plug-ins that update a folder's database (ShellCallbackServer's
    /// SyncDBUpdateStatus): held out with FolderPathSource and FolderPathProvider, which it names.
    /// </summary>
    public partial class RegistryDataStore
    {
        private static readonly RegistryDataStore instance = new RegistryDataStore();

        public static RegistryDataStore Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Marks the folders as being updated (status true) or done (false): the folder's busy flag, which the
        /// shell's nodes show (FolderPathProvider.SetBusy; our choice: the code says no more of the status).
        /// </summary>
        public void CheckIn(FolderPathSource[] folders, bool status)
        {
            foreach (FolderPathSource folder in folders)
                FolderPathProvider.SetBusy(folder, status);
        }
    }
}
