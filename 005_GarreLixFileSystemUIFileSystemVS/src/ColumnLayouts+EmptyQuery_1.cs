using System.Data.Linq;
using System.Windows;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class ColumnLayouts
    {
        public partial class EmptyQuery<ItemType> : AppendResult
        {
        }
    }
}
