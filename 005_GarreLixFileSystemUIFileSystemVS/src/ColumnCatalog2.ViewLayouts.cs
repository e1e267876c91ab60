/*
 * Defines the column layouts of ColumnCatalog2. Each nested generic class overrides its base
 * class's build hook to assemble an ordered list of AppendResult entries and store it in Items.
 * Every build starts from the same nine entries. It appends a larger set and then a
 * CopyableViewColumn only while FileSystemSyncView.IsInitialized is true. Unless
 * DisableDefaultSort is set, it then clears DisableDefaultSort on each built entry and appends the
 * first GroupMarker found in ColumnSource.Columns. The layouts differ in their base class, the
 * name of the hook they override and whether CompactLayout or PreviewColumn appear in the
 * conditional set.
 */
using System.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {

	public partial class ColumnCatalog2 : System.Windows.DependencyObject, IPagedDocument {


		public partial class CompactLayout<ItemType>:FileListView10.AttributeSort<ItemType>{
			/// <summary>
			/// Fills Items for CompactLayout. Its conditional set lists PreviewColumn but no
			/// CompactLayout entry, so it adds 14 entries rather than 15. With the flag set and a
			/// group marker present, Items ends with 9 + 14 + 1 + 1 = 25 entries. With the flag
			/// clear, or DisableDefaultSort set and no marker taken, it holds only the first 9.
			/// </summary>
			protected override void BuildFilters(){


				// The nine base entries come first in every case and keep this order in Items.
				// ToList turns the array into a growable list so the conditional blocks below can
				// append to it.
				var columns = new AppendResult[]{
					new FileIdSortStep<ItemType>(false,false,false,false),
					new EditMenuItem<ItemType>(true,false,false,false),
					new LensColumn<ItemType>(true,false,false,false),
					new ExposureColumn<ItemType>(true,false,false,false),
					new ApertureColumn<ItemType>(true,true,false,false),
					new IsoColumn<ItemType>(true,false,false,false),
					new ExportMenuItem<ItemType>(true,false,false,false),
					new PrintMenuItem<ItemType>(true,true,false,false),
					new CloseMenuItem<ItemType>(true,true,false,false),
				}.ToList();

				// The static flag is read when this hook runs. A layout built while it is false
				// keeps only the base entries and the optional marker unless Items is rebuilt.
				if ( FileSystemSyncView.IsInitialized ){
					// AddRange appends in the listed order after the base nine, so with 14 entries
					// they occupy zero-based positions 9 to 22.
					columns.AddRange( new AppendResult[]{
						new DateTakenColumn<ItemType>(false,false,false,true),
						new FileSizeColumn<ItemType>(false,false,false,true),
						new BookmarkItem<ItemType>(true,false,false,true),
						new ExtendedNameColumn<ItemType>(true,true,true,false),
						new ExtendedDateColumn<ItemType>(true,false,false,false),
						new ExtendedSizeColumn<ItemType>(true,true,false,true),
						new ExtendedTypeColumn<ItemType>(false,false,true,false),
						new ArtistColumn<ItemType>(false,false,true,false),
						new CopyrightColumn<ItemType>(false,false,false,false),
						new PreviewColumn<ItemType>(true,true,true,false),
						new ChecksumColumn<ItemType>(true,true,false,false),
						new ColumnItem<ItemType>(true,true,false,false),
						new LabelColumn<ItemType>(true,true,false,false),
						new ArchiveColumn<ItemType>(true,true,false,true),
					});
				}

				// Tests the same flag as the block above, so CopyableViewColumn is present exactly
				// when the extended set is and always follows ArchiveColumn. It is the only entry
				// built with the three-argument constructor.
				if ( FileSystemSyncView.IsInitialized ){
					columns.AddRange( new AppendResult[]{
						new CopyableViewColumn<ItemType>(false,false,false),
					});
				}

				// When this layout's own DisableDefaultSort is true, the built entries keep
				// whatever value their constructors gave them and no group marker is appended.
				if ( !DisableDefaultSort ){
					foreach( var column in columns ){
						// Clears the flag on every built entry whatever its constructor arguments
						// were, so the layout-level setting wins over per-entry settings.
						column.DisableDefaultSort = false;
					}

					// A null ColumnSource just skips the marker. Because this runs after the loop
					// above, the marker's own DisableDefaultSort is left as ColumnSource has it.
					if ( ColumnSource != null )
						foreach( var column in ColumnSource.Columns )
							if ( column is GroupMarker ){
								// The marker taken from ColumnSource becomes the last entry of
								// Items.
								columns.Add( column );
								// Stops at the first match, so a ColumnSource holding two
								// GroupMarker entries still contributes one.
								break;
							}
				}

				// Items receives an array copy of the list. It is never empty, because the nine
				// base entries are added unconditionally.
				Items = columns.ToArray();
			}
		}






		/// <summary>
		/// Builds over DefaultColumnSet. Unlike CompactLayout, its conditional set holds a
		/// CompactLayout entry next to PreviewColumn, giving 15 extended entries.
		/// </summary>
		public class CompactLayout2<ItemType>:FileListView10.DefaultColumnSet<ItemType>{
			/// <summary>
			/// Both constructors only forward their arguments to the base class; the parameterless
			/// one relies on the base defaults.
			/// </summary>
			public CompactLayout2(){ } public CompactLayout2(bool first, bool second, bool third):base(first, second, third) { }
			public CompactLayout2(bool first, bool second, bool extra, bool third):base(first, second, extra, third) { }

			/// <summary>
			/// Returns a new instance made with the parameterless constructor, so arguments given
			/// to this instance's constructor are not passed on.
			/// </summary>
			public override AppendResult Clone(){
				return new CompactLayout2<ItemType>();
			}

			/// <summary>
			/// With the flag set and a marker found, the result is 9 + 15 + 1 + 1 = 26 entries.
			/// With the flag clear it is 9, or 10 with a marker.
			/// </summary>
			protected override void BuildColumns(){

				var columns = new AppendResult[]{
					new FileIdSortStep<ItemType>(false,false,false,false),
					new EditMenuItem<ItemType>(true,false,false,false),
					new LensColumn<ItemType>(true,false,false,false),
					new ExposureColumn<ItemType>(true,false,false,false),
					new ApertureColumn<ItemType>(true,true,false,false),
					new IsoColumn<ItemType>(true,false,false,false),
					new ExportMenuItem<ItemType>(true,false,false,false),
					new PrintMenuItem<ItemType>(true,true,false,false),
					new CloseMenuItem<ItemType>(true,true,false,false),
				}.ToList();

				if ( FileSystemSyncView.IsInitialized ){
					columns.AddRange( new AppendResult[]{
						new DateTakenColumn<ItemType>(false,false,false,true),
						new FileSizeColumn<ItemType>(false,false,false,true),
						new BookmarkItem<ItemType>(true,false,false,true),
						new ExtendedNameColumn<ItemType>(true,true,true,false),
						new ExtendedDateColumn<ItemType>(true,false,false,false),
						new ExtendedSizeColumn<ItemType>(true,true,false,true),
						new ExtendedTypeColumn<ItemType>(false,false,true,false),
						new ArtistColumn<ItemType>(false,false,true,false),
						new CopyrightColumn<ItemType>(false,false,false,false),
						new CompactLayout<ItemType>(true,true,true,false),
						new PreviewColumn<ItemType>(true,true,true,false),
						new ChecksumColumn<ItemType>(true,true,false,false),
						new ColumnItem<ItemType>(true,true,false,false),
						new LabelColumn<ItemType>(true,true,false,false),
						new ArchiveColumn<ItemType>(true,true,false,true),
					});
				}

				// Appended after the extended set, so with 15 extended entries CopyableViewColumn
				// sits at zero-based index 24.
				if ( FileSystemSyncView.IsInitialized ){
					columns.AddRange( new AppendResult[]{
						new CopyableViewColumn<ItemType>(false,false,false),
					});
				}

				// A true DisableDefaultSort skips both the reset and the marker, leaving exactly
				// the built entries.
				if ( !DisableDefaultSort ){
					foreach( var column in columns ){
						column.DisableDefaultSort = false;
					}

					// Only the first GroupMarker in ColumnSource.Columns is used. If none exists,
					// nothing is added.
					if ( ColumnSource != null )
						foreach( var column in ColumnSource.Columns )
							if ( column is GroupMarker ){
								columns.Add( column );
								break;
							}
				}

				// Items is replaced with a fresh array on each run of the hook.
				Items = columns.ToArray();
			}
		}



		/// <summary>
		/// Builds a full entry list over EncryptedSort. Its conditional set includes CompactLayout
		/// but no PreviewColumn entry, giving 14 extended entries like CompactLayout's build.
		/// </summary>
		public class PreviewColumn<ItemType>:FileListView10.EncryptedSort<ItemType>{
			/// <summary>
			/// Constructors only forward to the base class.
			/// </summary>
			public PreviewColumn(){ } public PreviewColumn(bool first, bool second, bool third):base(first, second, third) { }
			public PreviewColumn(bool first, bool second, bool extra, bool third):base(first, second, extra, third) { }

			/// <summary>
			/// Returns a new PreviewColumn from the parameterless constructor; the constructor
			/// arguments of this instance are not passed on.
			/// </summary>
			public override AppendResult Clone(){
				return new PreviewColumn<ItemType>();
			}

			/// <summary>
			/// With the flag set and a marker found, Items ends with 9 + 14 + 1 + 1 = 25 entries.
			/// </summary>
			protected override void BuildColumns(){

				var columns = new AppendResult[]{
					new FileIdSortStep<ItemType>(false,false,false,false),
					new EditMenuItem<ItemType>(true,false,false,false),
					new LensColumn<ItemType>(true,false,false,false),
					new ExposureColumn<ItemType>(true,false,false,false),
					new ApertureColumn<ItemType>(true,true,false,false),
					new IsoColumn<ItemType>(true,false,false,false),
					new ExportMenuItem<ItemType>(true,false,false,false),
					new PrintMenuItem<ItemType>(true,true,false,false),
					new CloseMenuItem<ItemType>(true,true,false,false),
				}.ToList();

				// Without PreviewColumn in this set, ChecksumColumn directly follows
				// CompactLayout.
				if ( FileSystemSyncView.IsInitialized ){
					columns.AddRange( new AppendResult[]{
						new DateTakenColumn<ItemType>(false,false,false,true),
						new FileSizeColumn<ItemType>(false,false,false,true),
						new BookmarkItem<ItemType>(true,false,false,true),
						new ExtendedNameColumn<ItemType>(true,true,true,false),
						new ExtendedDateColumn<ItemType>(true,false,false,false),
						new ExtendedSizeColumn<ItemType>(true,true,false,true),
						new ExtendedTypeColumn<ItemType>(false,false,true,false),
						new ArtistColumn<ItemType>(false,false,true,false),
						new CopyrightColumn<ItemType>(false,false,false,false),
						new CompactLayout<ItemType>(true,true,true,false),
						new ChecksumColumn<ItemType>(true,true,false,false),
						new ColumnItem<ItemType>(true,true,false,false),
						new LabelColumn<ItemType>(true,true,false,false),
						new ArchiveColumn<ItemType>(true,true,false,true),
					});
				}

				if ( FileSystemSyncView.IsInitialized ){
					columns.AddRange( new AppendResult[]{
						new CopyableViewColumn<ItemType>(false,false,false),
					});
				}

				// Same rule as the other layouts: the reset and the marker happen only while
				// DisableDefaultSort is false.
				if ( !DisableDefaultSort ){
					foreach( var column in columns ){
						column.DisableDefaultSort = false;
					}

					if ( ColumnSource != null )
						foreach( var column in ColumnSource.Columns )
							if ( column is GroupMarker ){
								columns.Add( column );
								break;
							}
				}

				// The list holds 9, 10, 24 or 25 entries depending on the static flag and the
				// marker.
				Items = columns.ToArray();
			}
		}



		/// <summary>
		/// Builds over HiddenSort with both CompactLayout and PreviewColumn in the conditional set,
		/// 15 extended entries in all.
		/// </summary>
		public class ArchiveLayout<ItemType>:FileListView10.HiddenSort<ItemType>{
			public ArchiveLayout(){ } public ArchiveLayout(bool first, bool second, bool third):base(first, second, third) { }
			public ArchiveLayout(bool first, bool second, bool extra, bool third):base(first, second, extra, third) { }

			/// <summary>
			/// Creates a new ArchiveLayout with default construction rather than one carrying this
			/// instance's arguments.
			/// </summary>
			public override AppendResult Clone(){
				return new ArchiveLayout<ItemType>();
			}

			/// <summary>
			/// Results range from 9 entries (flag clear, no marker) to 26 (flag set, marker
			/// appended).
			/// </summary>
			protected override void BuildColumns(){

				var columns = new AppendResult[]{
					new FileIdSortStep<ItemType>(false,false,false,false),
					new EditMenuItem<ItemType>(true,false,false,false),
					new LensColumn<ItemType>(true,false,false,false),
					new ExposureColumn<ItemType>(true,false,false,false),
					new ApertureColumn<ItemType>(true,true,false,false),
					new IsoColumn<ItemType>(true,false,false,false),
					new ExportMenuItem<ItemType>(true,false,false,false),
					new PrintMenuItem<ItemType>(true,true,false,false),
					new CloseMenuItem<ItemType>(true,true,false,false),
				}.ToList();

				if ( FileSystemSyncView.IsInitialized ){
					columns.AddRange( new AppendResult[]{
						new DateTakenColumn<ItemType>(false,false,false,true),
						new FileSizeColumn<ItemType>(false,false,false,true),
						new BookmarkItem<ItemType>(true,false,false,true),
						new ExtendedNameColumn<ItemType>(true,true,true,false),
						new ExtendedDateColumn<ItemType>(true,false,false,false),
						new ExtendedSizeColumn<ItemType>(true,true,false,true),
						new ExtendedTypeColumn<ItemType>(false,false,true,false),
						new ArtistColumn<ItemType>(false,false,true,false),
						new CopyrightColumn<ItemType>(false,false,false,false),
						new CompactLayout<ItemType>(true,true,true,false),
						new PreviewColumn<ItemType>(true,true,true,false),
						new ChecksumColumn<ItemType>(true,true,false,false),
						new ColumnItem<ItemType>(true,true,false,false),
						new LabelColumn<ItemType>(true,true,false,false),
						new ArchiveColumn<ItemType>(true,true,false,true),
					});
				}

				// CopyableViewColumn depends on the same static flag as the block above and
				// follows ArchiveColumn.
				if ( FileSystemSyncView.IsInitialized ){
					columns.AddRange( new AppendResult[]{
						new CopyableViewColumn<ItemType>(false,false,false),
					});
				}

				if ( !DisableDefaultSort ){
					foreach( var column in columns ){
						column.DisableDefaultSort = false;
					}

					// ColumnSource may be null. In that case the marker step is skipped and Items
					// holds only built entries.
					if ( ColumnSource != null )
						foreach( var column in ColumnSource.Columns )
							if ( column is GroupMarker ){
								columns.Add( column );
								break;
							}
				}

				// Items is replaced with a new array each time the hook runs.
				Items = columns.ToArray();
			}
		}



		/// <summary>
		/// Builds over NormalSort. Its entry lists match ArchiveLayout's, so the two produce the
		/// same sequence of entry types for the same flag and ColumnSource.
		/// </summary>
		public class TreeLayout<ItemType>:FileListView10.NormalSort<ItemType>{
			public TreeLayout(){ } public TreeLayout(bool first, bool second, bool third):base(first, second, third) { }
			public TreeLayout(bool first, bool second, bool extra, bool third):base(first, second, extra, third) { }

			/// <summary>
			/// Returns a new TreeLayout from the parameterless constructor.
			/// </summary>
			public override AppendResult Clone(){
				return new TreeLayout<ItemType>();
			}

			/// <summary>
			/// With the flag set and DisableDefaultSort false, Items holds 25 built entries plus at
			/// most one marker.
			/// </summary>
			protected override void BuildColumns(){

				var columns = new AppendResult[]{
					new FileIdSortStep<ItemType>(false,false,false,false),
					new EditMenuItem<ItemType>(true,false,false,false),
					new LensColumn<ItemType>(true,false,false,false),
					new ExposureColumn<ItemType>(true,false,false,false),
					new ApertureColumn<ItemType>(true,true,false,false),
					new IsoColumn<ItemType>(true,false,false,false),
					new ExportMenuItem<ItemType>(true,false,false,false),
					new PrintMenuItem<ItemType>(true,true,false,false),
					new CloseMenuItem<ItemType>(true,true,false,false),
				}.ToList();

				if ( FileSystemSyncView.IsInitialized ){
					columns.AddRange( new AppendResult[]{
						new DateTakenColumn<ItemType>(false,false,false,true),
						new FileSizeColumn<ItemType>(false,false,false,true),
						new BookmarkItem<ItemType>(true,false,false,true),
						new ExtendedNameColumn<ItemType>(true,true,true,false),
						new ExtendedDateColumn<ItemType>(true,false,false,false),
						new ExtendedSizeColumn<ItemType>(true,true,false,true),
						new ExtendedTypeColumn<ItemType>(false,false,true,false),
						new ArtistColumn<ItemType>(false,false,true,false),
						new CopyrightColumn<ItemType>(false,false,false,false),
						new CompactLayout<ItemType>(true,true,true,false),
						new PreviewColumn<ItemType>(true,true,true,false),
						new ChecksumColumn<ItemType>(true,true,false,false),
						new ColumnItem<ItemType>(true,true,false,false),
						new LabelColumn<ItemType>(true,true,false,false),
						new ArchiveColumn<ItemType>(true,true,false,true),
					});
				}

				if ( FileSystemSyncView.IsInitialized ){
					columns.AddRange( new AppendResult[]{
						new CopyableViewColumn<ItemType>(false,false,false),
					});
				}

				// Reset loop and marker search run only while this layout's DisableDefaultSort is
				// false.
				if ( !DisableDefaultSort ){
					foreach( var column in columns ){
						column.DisableDefaultSort = false;
					}

					if ( ColumnSource != null )
						foreach( var column in ColumnSource.Columns )
							if ( column is GroupMarker ){
								columns.Add( column );
								break;
							}
				}

				// Items is replaced with a fresh array on each run of the hook.
				Items = columns.ToArray();
			}
		}



		/// <summary>
		/// Builds over NotContentIndexedFilter, whose hook is BuildItems rather than BuildColumns.
		/// The entry lists match ArchiveLayout's.
		/// </summary>
		public class GridLayout<ItemType>:FileListView10.NotContentIndexedFilter<ItemType>{
			public GridLayout(){ } public GridLayout(bool first, bool second, bool third):base(first, second, third) { }
			public GridLayout(bool first, bool second, bool extra, bool third):base(first, second, extra, third) { }

			/// <summary>
			/// Returns a new GridLayout from the parameterless constructor.
			/// </summary>
			public override AppendResult Clone(){
				return new GridLayout<ItemType>();
			}

			/// <summary>
			/// Flag clear gives 9 entries, or 10 with a marker. Flag set gives 25, or 26 with a
			/// marker.
			/// </summary>
			protected override void BuildItems(){

				var columns = new AppendResult[]{
					new FileIdSortStep<ItemType>(false,false,false,false),
					new EditMenuItem<ItemType>(true,false,false,false),
					new LensColumn<ItemType>(true,false,false,false),
					new ExposureColumn<ItemType>(true,false,false,false),
					new ApertureColumn<ItemType>(true,true,false,false),
					new IsoColumn<ItemType>(true,false,false,false),
					new ExportMenuItem<ItemType>(true,false,false,false),
					new PrintMenuItem<ItemType>(true,true,false,false),
					new CloseMenuItem<ItemType>(true,true,false,false),
				}.ToList();

				if ( FileSystemSyncView.IsInitialized ){
					columns.AddRange( new AppendResult[]{
						new DateTakenColumn<ItemType>(false,false,false,true),
						new FileSizeColumn<ItemType>(false,false,false,true),
						new BookmarkItem<ItemType>(true,false,false,true),
						new ExtendedNameColumn<ItemType>(true,true,true,false),
						new ExtendedDateColumn<ItemType>(true,false,false,false),
						new ExtendedSizeColumn<ItemType>(true,true,false,true),
						new ExtendedTypeColumn<ItemType>(false,false,true,false),
						new ArtistColumn<ItemType>(false,false,true,false),
						new CopyrightColumn<ItemType>(false,false,false,false),
						new CompactLayout<ItemType>(true,true,true,false),
						new PreviewColumn<ItemType>(true,true,true,false),
						new ChecksumColumn<ItemType>(true,true,false,false),
						new ColumnItem<ItemType>(true,true,false,false),
						new LabelColumn<ItemType>(true,true,false,false),
						new ArchiveColumn<ItemType>(true,true,false,true),
					});
				}

				if ( FileSystemSyncView.IsInitialized ){
					columns.AddRange( new AppendResult[]{
						new CopyableViewColumn<ItemType>(false,false,false),
					});
				}

				if ( !DisableDefaultSort ){
					foreach( var column in columns ){
						column.DisableDefaultSort = false;
					}

					// Only the first GroupMarker is appended, after the reset, so its own sort
					// flag is untouched.
					if ( ColumnSource != null )
						foreach( var column in ColumnSource.Columns )
							if ( column is GroupMarker ){
								columns.Add( column );
								break;
							}
				}

				// Items is replaced with a fresh array on each run of the hook.
				Items = columns.ToArray();
			}
		}



		/// <summary>
		/// Builds over OfflineFilter, overriding BuildItems, and overrides CreateInstance where the
		/// layouts above override Clone.
		/// </summary>
		public class ListLayout<ItemType>:FileListView10.OfflineFilter<ItemType>{
			public ListLayout(){ } public ListLayout(bool first, bool second, bool third):base(first, second, third) { }
			public ListLayout(bool first, bool second, bool extra, bool third):base(first, second, extra, third) { }

			/// <summary>
			/// Returns a new ListLayout from the parameterless constructor; the constructor
			/// arguments of this instance are not passed on.
			/// </summary>
			public override AppendResult CreateInstance(){
				return new ListLayout<ItemType>();
			}

			/// <summary>
			/// Produces the same entry types and order as GridLayout's BuildItems: 9 base, 15
			/// extended, 1 trailing, and an optional marker.
			/// </summary>
			protected override void BuildItems(){

				var columns = new AppendResult[]{
					new FileIdSortStep<ItemType>(false,false,false,false),
					new EditMenuItem<ItemType>(true,false,false,false),
					new LensColumn<ItemType>(true,false,false,false),
					new ExposureColumn<ItemType>(true,false,false,false),
					new ApertureColumn<ItemType>(true,true,false,false),
					new IsoColumn<ItemType>(true,false,false,false),
					new ExportMenuItem<ItemType>(true,false,false,false),
					new PrintMenuItem<ItemType>(true,true,false,false),
					new CloseMenuItem<ItemType>(true,true,false,false),
				}.ToList();

				if ( FileSystemSyncView.IsInitialized ){
					columns.AddRange( new AppendResult[]{
						new DateTakenColumn<ItemType>(false,false,false,true),
						new FileSizeColumn<ItemType>(false,false,false,true),
						new BookmarkItem<ItemType>(true,false,false,true),
						new ExtendedNameColumn<ItemType>(true,true,true,false),
						new ExtendedDateColumn<ItemType>(true,false,false,false),
						new ExtendedSizeColumn<ItemType>(true,true,false,true),
						new ExtendedTypeColumn<ItemType>(false,false,true,false),
						new ArtistColumn<ItemType>(false,false,true,false),
						new CopyrightColumn<ItemType>(false,false,false,false),
						new CompactLayout<ItemType>(true,true,true,false),
						new PreviewColumn<ItemType>(true,true,true,false),
						new ChecksumColumn<ItemType>(true,true,false,false),
						new ColumnItem<ItemType>(true,true,false,false),
						new LabelColumn<ItemType>(true,true,false,false),
						new ArchiveColumn<ItemType>(true,true,false,true),
					});
				}

				if ( FileSystemSyncView.IsInitialized ){
					columns.AddRange( new AppendResult[]{
						new CopyableViewColumn<ItemType>(false,false,false),
					});
				}

				// Skipped entirely when DisableDefaultSort is true, leaving each entry's
				// constructor-given value in place.
				if ( !DisableDefaultSort ){
					foreach( var column in columns ){
						column.DisableDefaultSort = false;
					}

					if ( ColumnSource != null )
						foreach( var column in ColumnSource.Columns )
							if ( column is GroupMarker ){
								columns.Add( column );
								break;
							}
				}

				// Items is replaced with a fresh array on each run of the hook.
				Items = columns.ToArray();
			}
		}



		/// <summary>
		/// Builds over ReparsePointFilter, overriding BuildItems and CreateInstance like
		/// ListLayout.
		/// </summary>
		public class DetailLayout<ItemType>:FileListView10.ReparsePointFilter<ItemType>{
			public DetailLayout(){ } public DetailLayout(bool first, bool second, bool third):base(first, second, third) { }
			public DetailLayout(bool first, bool second, bool extra, bool third):base(first, second, extra, third) { }

			/// <summary>
			/// Returns a new DetailLayout from the parameterless constructor.
			/// </summary>
			public override AppendResult CreateInstance(){
				return new DetailLayout<ItemType>();
			}

			/// <summary>
			/// With the flag set and a marker present, Items ends with 26 entries, the marker last.
			/// </summary>
			protected override void BuildItems(){

				var columns = new AppendResult[]{
					new FileIdSortStep<ItemType>(false,false,false,false),
					new EditMenuItem<ItemType>(true,false,false,false),
					new LensColumn<ItemType>(true,false,false,false),
					new ExposureColumn<ItemType>(true,false,false,false),
					new ApertureColumn<ItemType>(true,true,false,false),
					new IsoColumn<ItemType>(true,false,false,false),
					new ExportMenuItem<ItemType>(true,false,false,false),
					new PrintMenuItem<ItemType>(true,true,false,false),
					new CloseMenuItem<ItemType>(true,true,false,false),
				}.ToList();

				if ( FileSystemSyncView.IsInitialized ){
					columns.AddRange( new AppendResult[]{
						new DateTakenColumn<ItemType>(false,false,false,true),
						new FileSizeColumn<ItemType>(false,false,false,true),
						new BookmarkItem<ItemType>(true,false,false,true),
						new ExtendedNameColumn<ItemType>(true,true,true,false),
						new ExtendedDateColumn<ItemType>(true,false,false,false),
						new ExtendedSizeColumn<ItemType>(true,true,false,true),
						new ExtendedTypeColumn<ItemType>(false,false,true,false),
						new ArtistColumn<ItemType>(false,false,true,false),
						new CopyrightColumn<ItemType>(false,false,false,false),
						new CompactLayout<ItemType>(true,true,true,false),
						new PreviewColumn<ItemType>(true,true,true,false),
						new ChecksumColumn<ItemType>(true,true,false,false),
						new ColumnItem<ItemType>(true,true,false,false),
						new LabelColumn<ItemType>(true,true,false,false),
						new ArchiveColumn<ItemType>(true,true,false,true),
					});
				}

				if ( FileSystemSyncView.IsInitialized ){
					columns.AddRange( new AppendResult[]{
						new CopyableViewColumn<ItemType>(false,false,false),
					});
				}

				// Clears the flag on each built entry before the marker is appended, so the marker
				// is the only entry that keeps its own value.
				if ( !DisableDefaultSort ){
					foreach( var column in columns ){
						column.DisableDefaultSort = false;
					}

					if ( ColumnSource != null )
						foreach( var column in ColumnSource.Columns )
							if ( column is GroupMarker ){
								columns.Add( column );
								break;
							}
				}

				// Items is replaced with a fresh array on each run of the hook.
				Items = columns.ToArray();
			}
		}



		public partial class DefaultViewColumns<ItemType>:FileListView10.ColumnSortChain<ItemType>{
			/// <summary>
			/// In this part DefaultViewColumns declares only constructors that forward to
			/// ColumnSortChain and an instance factory; it has no build hook here.
			/// </summary>
			public DefaultViewColumns(){ } public DefaultViewColumns(bool first, bool second, bool third):base(first, second, third) { }
			public DefaultViewColumns(bool first, bool second, bool extra, bool third):base(first, second, extra, third) { }

			/// <summary>
			/// Returns a new DefaultViewColumns from the parameterless constructor, without this
			/// instance's constructor arguments.
			/// </summary>
			public override AppendResult CreateInstance(){
				return new DefaultViewColumns<ItemType>();
			}
		}
	}
}
