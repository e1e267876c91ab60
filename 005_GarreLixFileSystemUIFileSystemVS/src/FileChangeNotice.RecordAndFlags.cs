using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    /// <summary>
    /// The notice's record, its change flags and its factory under the names the data source views
    /// (DataSourceView, FileListControl) hand change records to it by: the record (Entity), the
    /// notice's change flag (IsModified) and the shared one it raises (GlobalModified), and Create.
    /// </summary>
    public partial class FileChangeNotice
    {
        public FileChangeSource Data { get { return Entity; } set { Entity = value; } }
        public FileChangeSource Entry { get { return Entity; } set { Entity = value; } }

        public bool IsEntityChanged { get { return IsModified; } set { IsModified = value; } }
        public bool IsChanged { get { return IsModified; } set { IsModified = value; } }

        public static bool EntitiesChanged { get { return GlobalModified; } set { GlobalModified = value; } }
        public static bool AnyChanged { get { return GlobalModified; } set { GlobalModified = value; } }

        public static FileChangeNotice CreateNode(bool blank) { return Create(blank); }
    }
}
