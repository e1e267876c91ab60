using System.Collections.ObjectModel;

namespace GarreLix.FileSystem.VShell.Models
{
    public partial class FileNode
    {
        /// <summary>The set's entries in their order (Entries), under the name the audio host reads them by.</summary>
        public ObservableCollection<TreeItem> _2132967262
        {
            get { return Entries; }
        }
    }
}
