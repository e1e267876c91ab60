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

        /// <summary>
        /// The id of the root the shell shows (its root node is the root with this id): the id attribute of the
        /// root document's element, null while no root document is loaded (our reading).
        /// </summary>
        public static string RootId
        {
            get { return RootDocument == null || RootDocument.DocumentElement == null ? null : RootDocument.DocumentElement.GetAttribute("id"); }
        }

        /// <summary>
        /// The connection settings the shell hands the providers when it loads (VirtualShellManager.Load).
        /// </summary>
        public static GarreLix.FileSystem.Data.FileSystemVShellDB.ConnectionSettings ConnectionSettings { get; set; }
    }
}
