/*
 * Nested generic column type of ColumnCatalog2 based on FileListView10.ArchiveFilter2. Its
 * InitializeSteps builds Items from an ordered list of sibling column and menu entries. Nine
 * entries are fixed. Fourteen more come only when FileSystemSyncView.IsInitialized is true, and
 * none is an ExtendedDateColumn. A CopyableViewColumn follows them. When this instance's
 * DisableDefaultSort is false, the entries get that flag cleared and the first GroupMarker from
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
		public class ExtendedDateColumn<ItemType> : FileListView10.ArchiveFilter2<ItemType>
		{
			#region Methods

			public ExtendedDateColumn()
			{
			}

			public ExtendedDateColumn(bool visible, bool sortable, bool enabled)
				: base(visible, sortable, enabled)
			{
			}

			/// <summary>
			/// The arguments pass to the base as visible, sortable, readOnly, enabled. Sibling
			/// lists create this type as (true, false, false, false), which means visible only.
			/// </summary>
			public ExtendedDateColumn(bool visible, bool sortable, bool readOnly, bool enabled)
				: base(visible, sortable, readOnly, enabled)
			{
			}

			public override AppendResult Clone()
			{
				// A fresh instance from the parameterless constructor, which does not take over
				// this instance's flags.
				return new ExtendedDateColumn<ItemType>();
			}

			protected override void InitializeSteps()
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

				// This check sits apart from the block, so CopyableViewColumn always ends up after
				// the fourteen extra entries: 9 + 14 + 1 = 24 entries when initialized, 9
				// otherwise.
				if (FileSystemSyncView.IsInitialized)
					steps.Add(new CopyableViewColumn<ItemType>(false, false, false));

				if (!DisableDefaultSort)
				{
					// This runs before the marker is appended, so the marker's own flag is never
					// touched here.
					foreach (AppendResult step in steps)
						step.DisableDefaultSort = false;

					if (ColumnSource != null)
					{
						foreach (AppendResult column in ColumnSource.Columns)
						{
							if (column is GroupMarker)
							{
								steps.Add(column);
								// The break keeps a single GroupMarker, giving 25 entries at most.
								// No marker is added when ColumnSource is null or
								// DisableDefaultSort is true.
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
