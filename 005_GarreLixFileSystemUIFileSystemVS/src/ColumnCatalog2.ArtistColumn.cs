/*
 * Nested generic column type of ColumnCatalog2 whose InitializeChain fills Items with a fixed,
 * ordered set of sibling column and menu entries. Nine entries are always created. Fourteen more,
 * followed by a CopyableViewColumn, come only when FileSystemSyncView.IsInitialized is true, and
 * no ArtistColumn is among them. This instance's DisableDefaultSort then decides two things:
 * whether the entries have that flag cleared, and whether a GroupMarker is borrowed from
 * ColumnSource.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class ColumnCatalog2
	{
		public class ArtistColumn<ItemType> : FileListView10.CreatedSort<ItemType>
		{
			#region Methods

			public ArtistColumn()
			{
			}

			public ArtistColumn(bool visible, bool sortable, bool enabled)
				: base(visible, sortable, enabled)
			{
			}

			/// <summary>
			/// Arguments go to the base in the order visible, sortable, readOnly, enabled. Sibling
			/// lists create this type as (false, false, true, false), which means hidden, not
			/// sortable, read-only and disabled.
			/// </summary>
			public ArtistColumn(bool visible, bool sortable, bool readOnly, bool enabled)
				: base(visible, sortable, readOnly, enabled)
			{
			}

			/// <summary>
			/// The copy comes from the parameterless constructor, so the flags given to this
			/// instance are not passed on to it.
			/// </summary>
			public override AppendResult Clone()
			{
				return new ArtistColumn<ItemType>();
			}

			protected override void InitializeChain()
			{
				// Entries keep this list order in Items, because ToArray preserves it.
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
						new CopyrightColumn<ItemType>(false, false, false, false),
						new CompactLayout<ItemType>(true, true, true, false),
						new PreviewColumn<ItemType>(true, true, true, false),
						new ChecksumColumn<ItemType>(true, true, false, false),
						new ColumnItem<ItemType>(true, true, false, false),
						new LabelColumn<ItemType>(true, true, false, false),
						new ArchiveColumn<ItemType>(true, true, false, true)
					});
				}

				// This is a separate check after the block, so CopyableViewColumn always lands
				// after the fourteen extra entries. The count is 9 + 14 + 1 = 24 entries when
				// initialized, and 9 otherwise.
				if (FileSystemSyncView.IsInitialized)
					steps.Add(new CopyableViewColumn<ItemType>(false, false, false));

				if (!DisableDefaultSort)
				{
					// The reset runs before any marker is appended, so the borrowed GroupMarker
					// keeps whatever flag it already had.
					foreach (AppendResult step in steps)
						step.DisableDefaultSort = false;

					if (ColumnSource != null)
					{
						foreach (AppendResult column in ColumnSource.Columns)
						{
							if (column is GroupMarker)
							{
								steps.Add(column);
								// Only the first GroupMarker is taken, which gives at most 25
								// entries. When ColumnSource is null or DisableDefaultSort is
								// true, no marker is added.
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
