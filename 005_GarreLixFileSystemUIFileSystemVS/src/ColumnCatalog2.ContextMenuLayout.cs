using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class ColumnCatalog2
	{
		public class ContextMenuLayout<ItemType> : FileListView10.IsDirectorySort<ItemType>
		{
			#region Methods

			public ContextMenuLayout()
			{
			}

			public ContextMenuLayout(bool visible, bool sortable, bool enabled)
				: base(visible, sortable, enabled)
			{
			}

			public ContextMenuLayout(bool visible, bool sortable, bool readOnly, bool enabled)
				: base(visible, sortable, readOnly, enabled)
			{
			}

			public override AppendResult Clone()
			{
				// The new instance comes from the parameterless constructor, so the visible,
				// sortable, readOnly and enabled values given to this one are not passed on.
				return new ContextMenuLayout<ItemType>();
			}

			protected override void InitializeChain()
			{
				// The array order here becomes the order of Items.
				List<AppendResult> steps = new List<AppendResult>(new AppendResult[]
				{
					new FileIdSortStep<ItemType>(false, false, false, false),
					new EditMenuItem<ItemType>(true, false, false, false),
					new LensColumn<ItemType>(true, false, false, false),
					new ExposureColumn<ItemType>(true, false, false, false),
					new ApertureColumn<ItemType>(true, true, false, false),
					new IsoColumn<ItemType>(true, false, false, false),
					new ExportMenuItem<ItemType>(true, false, false, false),
					new PrintMenuItem<ItemType>(true, true, false, false),
					new CloseMenuItem<ItemType>(true, true, false, false)
				});

				if (FileSystemSyncView.IsInitialized)
				{
					steps.AddRange(new AppendResult[]
					{
						new DateTakenColumn<ItemType>(false, false, false, true),
						new FileSizeColumn<ItemType>(false, false, false, true),
						new BookmarkItem<ItemType>(true, false, false, true),
						new ExtendedNameColumn<ItemType>(true, true, true, false),
						new ExtendedDateColumn<ItemType>(true, false, false, false),
						new ExtendedSizeColumn<ItemType>(true, true, false, true),
						new ExtendedTypeColumn<ItemType>(false, false, true, false),
						new ArtistColumn<ItemType>(false, false, true, false),
						new CopyrightColumn<ItemType>(false, false, false, false),
						new CompactLayout<ItemType>(true, true, true, false),
						new PreviewColumn<ItemType>(true, true, true, false),
						new ChecksumColumn<ItemType>(true, true, false, false),
						new ColumnItem<ItemType>(true, true, false, false),
						new LabelColumn<ItemType>(true, true, false, false),
						new ArchiveColumn<ItemType>(true, true, false, true)
					});
				}

				// This check comes after the block, so CopyableViewColumn follows all fifteen
				// extra entries: 9 + 15 + 1 = 25 entries when initialized, and 9 otherwise.
				if (FileSystemSyncView.IsInitialized)
					steps.Add(new CopyableViewColumn<ItemType>(false, false, false));

				if (!DisableDefaultSort)
				{
					// The reset happens before the marker is appended, so the marker taken from
					// ColumnSource keeps its own flag.
					foreach (AppendResult step in steps)
						step.DisableDefaultSort = false;

					if (ColumnSource != null)
					{
						foreach (AppendResult column in ColumnSource.Columns)
						{
							if (column is GroupMarker)
							{
								steps.Add(column);
								// Stopping at the first match means at most one GroupMarker is
								// added, for 26 entries at most. A null ColumnSource adds none.
								break;
							}
						}
					}
				}

				Items = steps.ToArray();
			}

			#endregion
		}

	}
}
