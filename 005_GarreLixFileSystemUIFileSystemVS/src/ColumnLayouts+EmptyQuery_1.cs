using System.Data.Linq;
using System.Windows;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class ColumnLayouts
    {
        public partial class EmptyQuery<ItemType> : AppendResult
        {
            /// <summary>
            /// The constructor CreateInstance makes its fresh copies with.
            /// </summary>
            public EmptyQuery()
            {
            }
        }
    }
}
