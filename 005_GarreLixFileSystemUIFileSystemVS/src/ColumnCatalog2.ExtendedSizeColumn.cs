/*
 * Nested generic column type of ColumnCatalog2 built on FileListView10.CreateTimeSort. Its
 * InitializeSteps assembles Items from a fixed, ordered set of sibling entries. Nine are always
 * created. Fourteen more, which leave out ExtendedSizeColumn, are added when
 * FileSystemSyncView.IsInitialized is true, followed by a CopyableViewColumn. This instance's
 * DisableDefaultSort controls both whether the entries have that flag cleared and whether the
 * first GroupMarker in ColumnSource.Columns is appended.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class ColumnCatalog2
	{
		public class ExtendedSizeColumn<ItemType> : FileListView10.CreateTimeSort<ItemType>
		{
			#region Methods

			public ExtendedSizeColumn()
			{
			}

			public ExtendedSizeColumn(bool visible, bool sortable, bool enabled)
				: base(visible, sortable, enabled)
			{
			}

			/// <summary>
			/// The arguments pass through as visible, sortable, readOnly, enabled. Sibling lists
			/// create this type as (true, true, false, true): visible, sortable, not read-only and
			/// enabled.
			/// </summary>
			public ExtendedSizeColumn(bool visible, bool sortable, bool readOnly, bool enabled)
				: base(visible, sortable, readOnly, enabled)
			{
			}

			public override AppendResult Clone()
			{
				// Built with no arguments, so the copy does not receive this instance's flags.
				return new ExtendedSizeColumn<ItemType>();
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
						new ExtendedDateColumn<ItemType>(true, false, false, false),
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

				// This is a separate later test, so CopyableViewColumn follows the fourteen extra
				// entries: 9 + 14 + 1 = 24 entries when initialized, 9 when not.
				if (FileSystemSyncView.IsInitialized)
					steps.Add(new CopyableViewColumn<ItemType>(false, false, false));

				if (!DisableDefaultSort)
				{
					// Clearing happens before the marker is appended, so the marker borrowed from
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
								// Only the first GroupMarker is added, for at most 25 entries.
								// Both a null ColumnSource and a true DisableDefaultSort leave it
								// out.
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
