/*
 * Nested generic column type of ColumnCatalog2 built on FileListView10.FileExistsFilter. Its
 * InitializeChain fills Items with an ordered array of sibling entries. Nine entries are always
 * included. When FileSystemSyncView.IsInitialized is true, fourteen more are added, with no
 * ExtendedTypeColumn among them, and then a CopyableViewColumn. If DisableDefaultSort on this
 * instance is false, the entries have that flag cleared and the first GroupMarker found in
 * ColumnSource.Columns is appended.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class ColumnCatalog2
	{
		public class ExtendedTypeColumn<ItemType> : FileListView10.FileExistsFilter<ItemType>
		{
			#region Methods

			public ExtendedTypeColumn()
			{
			}

			public ExtendedTypeColumn(bool visible, bool sortable, bool enabled)
				: base(visible, sortable, enabled)
			{
			}

			/// <summary>
			/// The flags go to the base as visible, sortable, readOnly, enabled. Sibling lists
			/// create this type as (false, false, true, false): hidden, not sortable, read-only and
			/// disabled.
			/// </summary>
			public ExtendedTypeColumn(bool visible, bool sortable, bool readOnly, bool enabled)
				: base(visible, sortable, readOnly, enabled)
			{
			}

			public override AppendResult Clone()
			{
				// Uses the parameterless constructor, so the flags of this instance are not
				// copied.
				return new ExtendedTypeColumn<ItemType>();
			}

			protected override void InitializeChain()
			{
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

				// Because this check follows the block, CopyableViewColumn lands after the
				// fourteen extra entries: 9 + 14 + 1 = 24 when initialized, otherwise 9.
				if (FileSystemSyncView.IsInitialized)
					steps.Add(new CopyableViewColumn<ItemType>(false, false, false));

				if (!DisableDefaultSort)
				{
					// The marker is appended only after this loop, so its flag stays as
					// ColumnSource holds it.
					foreach (AppendResult step in steps)
						step.DisableDefaultSort = false;

					if (ColumnSource != null)
					{
						foreach (AppendResult column in ColumnSource.Columns)
						{
							if (column is GroupMarker)
							{
								steps.Add(column);
								// The break stops at the first GroupMarker, so Items has at most
								// 25 entries. None is added when ColumnSource is null.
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
