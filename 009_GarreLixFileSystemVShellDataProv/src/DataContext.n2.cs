using System.Collections.Concurrent;

namespace GarreLix.FileSystem.VShell.DataProviders
{
    public partial class DataContext
    {
        /// <summary>
        /// The cache of loaded configuration documents under the name the shell clears it by when it rolls the
        /// account settings back (008's VirtualShellManager.RollbackDatabase): one cache with DocumentCache.
        /// </summary>
        public static ConcurrentDictionary<string, ConfigDocuments> Cache
        {
            get { return DocumentCache; }
        }
    }
}
