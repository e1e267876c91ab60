/*
 * Generic column type nested in ColumnCatalog2 that only forwards its constructor flags to
 * FileListView10.AttributeSort and produces fresh instances of itself.
 */
using System.Windows;
using System.Windows.Controls;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class ColumnCatalog2
	{
		public partial class CompactLayout<ItemType> : FileListView10.AttributeSort<ItemType>
		{
			#region Methods

			public CompactLayout()
			{
			}

			public CompactLayout(bool visible, bool sortable, bool enabled)
				: base(visible, sortable, enabled)
			{
			}

			public CompactLayout(bool visible, bool sortable, bool readOnly, bool enabled)
				: base(visible, sortable, readOnly, enabled)
			{
			}

			public override AppendResult Clone()
			{
				// The copy is built without arguments, so this instance's flags are not carried
				// over.
				return new CompactLayout<ItemType>();
			}

			#endregion
		}

	}
}
