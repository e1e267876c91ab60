using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class ColumnCatalog2
	{
		public partial class ToolbarItemEmpty<ItemType> : FileListView10.SortChain<ItemType>
		{
			#region Methods

			public ToolbarItemEmpty(bool visible, bool sortable, bool enabled)
				: base(visible, sortable, enabled)
			{
			}

			/// <summary>
			/// The arguments are forwarded unchanged to the base in the order visible, sortable,
			/// readOnly, enabled.
			/// </summary>
			public ToolbarItemEmpty(bool visible, bool sortable, bool readOnly, bool enabled)
				: base(visible, sortable, readOnly, enabled)
			{
			}

			public override AppendResult CreateInstance()
			{
				// The new instance is made with no arguments, so the flags of this one are not
				// passed on.
				return new ToolbarItemEmpty<ItemType>();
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

				// This separate test places CopyableViewColumn after the fifteen conditional
				// entries: 9 + 15 + 1 = 25 when initialized, 9 otherwise.
				if (FileSystemSyncView.IsInitialized)
					steps.Add(new CopyableViewColumn<ItemType>(false, false, false));

				if (!DisableDefaultSort)
				{
					// Clearing comes before the marker is appended, so the borrowed GroupMarker
					// keeps its own flag.
					foreach (AppendResult step in steps)
						step.DisableDefaultSort = false;

					if (ColumnSource != null)
					{
						foreach (AppendResult column in ColumnSource.Columns)
						{
							if (column is GroupMarker)
							{
								steps.Add(column);
								// Only the first GroupMarker is taken, which caps Items at 26
								// entries. A null ColumnSource or a true DisableDefaultSort adds
								// none.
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
