using System.Collections.ObjectModel;
using GarreLix.FileSystem.UI.FileSystemVShellDB;

namespace GarreLix.FileSystem.VShell.Models
{
    /// <summary>
    /// The record of an image file (a shell node's Item or Data): the file's path (FilePath, which the
    /// image and picture viewers show) and, for a route node, the images beside it that the shell item
    /// converter shows (Items: the file set of the image's folder, read when first asked for, once the
    /// repository the record belongs to, Owner, has loaded). A set of files of the folder tree (joined
    /// by deriving from FileNode; our choice).
    /// </summary>
    public class ImageFileRecord : FileNode
    {
        public ImageFileRecord(TreeItem file)
            : base(file.Parent ?? file, ElementKind.FileSet)
        {
            FilePath = file.FullName;
        }

        public string FilePath { get; private set; }

        public ObservableCollection<TreeItem> Items
        {
            get
            {
                if (!IsLoaded)
                    BeginLoad(null);
                return Entries;
            }
        }
    }

    public partial class FileNode
    {
        /// <summary>
        /// The repository the set's records are read from (the shell item converter loads it before
        /// it reads the set's items); null when the set is read from the disk alone.
        /// </summary>
        public object Owner { get; set; }
    }
}

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
    /// <summary>
    /// The repository of a shell's records, as the shell item converter loads it: a folder note
    /// whose LoadAction reads the records once (FolderNote2.EnsureLoaded), joined by deriving.
    /// </summary>
    public class ShellRepository : FolderNote2
    {
    }
}
