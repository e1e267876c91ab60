using System.Linq;

namespace GarreLix.FileSystem.VShell.Models
{
    public partial class TreeItem
    {
        /// <summary>
        /// The set the item is in, as the audio host walks it to the next item: its folder's set of the
        /// item's kind (a FileNode, whose entries are _2132967262); null for an item without a folder.
        /// </summary>
        public FileNode __919310546
        {
            get { return Parent == null ? null : Parent.Containers.OfType<FileNode>().FirstOrDefault(set => set.Kind == Kind); }
        }
    }
}
