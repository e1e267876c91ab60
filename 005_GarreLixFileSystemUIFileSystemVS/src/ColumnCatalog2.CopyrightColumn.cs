using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class ColumnCatalog2
	{
		public class CopyrightColumn<ItemType> : FileListView10.AccessedSort<ItemType>
		{
			#region Methods

			public CopyrightColumn()
			{
			}

			public CopyrightColumn(bool visible, bool sortable, bool enabled)
				: base(visible, sortable, enabled)
			{
			}

			/// <summary>
			/// The flags reach the base as visible, sortable, readOnly, enabled. Sibling lists
			/// create this type with all four set to false.
			/// </summary>
			public CopyrightColumn(bool visible, bool sortable, bool readOnly, bool enabled)
				: base(visible, sortable, readOnly, enabled)
			{
			}

			public override AppendResult Clone()
			{
				// The parameterless constructor is used, so the copy does not inherit this
				// instance's flags.
				return new CopyrightColumn<ItemType>();
			}

			protected override void BuildFilters()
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
						new ExtendedTypeColumn<ItemType>(false, false, true, false),
						new ArtistColumn<ItemType>(false, false, true, false),
						new CompactLayout<ItemType>(true, true, true, false),
						new PreviewColumn<ItemType>(true, true, true, false),
						new ChecksumColumn<ItemType>(true, true, false, false),
						new ColumnItem<ItemType>(true, true, false, false),
						new LabelColumn<ItemType>(true, true, false, false),
						new ArchiveColumn<ItemType>(true, true, false, true)
					});
				}

				// This separate check places CopyableViewColumn after the fourteen conditional
				// entries, giving 9 + 14 + 1 = 24 entries when initialized, or 9 when not.
				if (FileSystemSyncView.IsInitialized)
					steps.Add(new CopyableViewColumn<ItemType>(false, false, false));

				if (!DisableDefaultSort)
				{
					// This clears the flag only on the entries built above, because the marker is
					// appended afterwards and keeps its own value.
					foreach (AppendResult step in steps)
						step.DisableDefaultSort = false;

					if (ColumnSource != null)
					{
						foreach (AppendResult column in ColumnSource.Columns)
						{
							if (column is GroupMarker)
							{
								steps.Add(column);
								// The break keeps only the first GroupMarker, for a maximum of 25
								// entries. Nothing is appended when ColumnSource is null or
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
