/*
 * Builds ordered arrays of AppendResult entries for a file list and stores each array in Items,
 * through nested generic variants that each derive from a different FileListView10 base.
 * CatalogVariantA to H each override one builder (InitializeChain, BuildFilters or BuildColumns)
 * that starts from the same nine fixed entries. When FileSystemSyncView.IsInitialized is true, the
 * builder adds a larger batch and then an ExtraColumn. While the instance's DisableDefaultSort is
 * false, it forces that flag to false on every gathered entry and appends the first GroupMarker
 * found in ColumnSource.Columns. The variants differ mainly in which other CatalogVariant types
 * their conditional batch constructs.
 */
using System.Linq;
using System.Data.Linq;
using System.Windows;
using System.Collections.Generic;


namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView7
	{

		public partial class CatalogVariantA<ItemType> : FileListView10.CreatedSort<ItemType>
		{

			/// <summary>
			/// The bool arguments go straight to the matching base constructor in the same order;
			/// nothing is stored at this level.
			/// </summary>
			public CatalogVariantA ( bool visible , bool sortable , bool hidden ) : base ( visible , sortable , hidden ){}
			public CatalogVariantA ( bool visible , bool sortable , bool filterable , bool hidden ) : base ( visible , sortable , filterable , hidden ){}
			/// <summary>
			/// Clone builds a new instance with no arguments, so the visible, sortable, filterable
			/// and hidden values given to this instance are not carried into the copy.
			/// </summary>
			public override AppendResult Clone ( ){return new CatalogVariantA <ItemType> ( );}

			/// <summary>
			/// Rebuilds the chain as a fresh list and replaces Items with it, so any earlier array
			/// is discarded rather than merged. The order is fixed entries, conditional batch,
			/// ExtraColumn, then at most one GroupMarker. Example: with IsInitialized true and a
			/// GroupMarker in ColumnSource, Items gets 9 + 14 + 1 + 1 = 25 entries; with
			/// IsInitialized false and ColumnSource null it gets 9.
			/// </summary>
			protected override void InitializeChain ( )
			{
				// These nine come first whatever the flags are; FileIdSorter is the only one built
				// with all four arguments false.
				var columns = new List < AppendResult > ( new AppendResult[] { new FileIdSorter<ItemType> ( false , false , false , false ) , new FileColumnSet<ItemType> ( true , false , false , false ) , new DateColumn<ItemType> ( true , false , false , false ) , new ShellSizeField<ItemType> ( true , false , false , false ) , new OwnerColumn<ItemType> ( true , true , false , false ) , new AttributesColumn<ItemType> ( true , false , false , false ) , new PathColumn<ItemType> ( true , false , false , false ) , new ShellPathField<ItemType> ( true , true , false , false ) , new ShellTagField<ItemType> ( true , true , false , false ) } ) ;
				// Fourteen further entries when FileSystemSyncView.IsInitialized is true.
				// CatalogVariantB, D and F are constructed here but CatalogVariantA is not, so the
				// list holds no instance of its own type; B, D and F likewise leave themselves out
				// of their own lists.
				if ( FileSystemSyncView . IsInitialized ) columns . AddRange ( new AppendResult[] { new DocumentCommandSet<ItemType> ( false , false , false , true ) , new HiddenSizeColumn<ItemType> ( false , false , false , true ) , new HiddenDateColumn<ItemType> ( true , false , false , true ) , new SolutionCommandSet<ItemType> ( true , true , true , false ){}, new CodeCommandSet<ItemType> ( true , false , false , false ) , new DesignerCommandSet<ItemType> ( true , true , false , true ) , new ChecksumColumn<ItemType> ( false , false , true , false ) , new CatalogVariantB<ItemType> ( false , false , false , false ) , new CatalogVariantD<ItemType> ( true , true , true , false ) , new CatalogVariantF<ItemType> ( true , true , true , false ) , new DetailViewBuilder<ItemType> ( true , true , false , false ) , new PreviewViewBuilder<ItemType> ( true , true , false , false ) , new DefaultColumnSet<ItemType> ( true , true , false , false ) , new ArchiveColumn<ItemType> ( true , true , false , true){} } ) ;
				// ExtraColumn uses the three-bool constructor and re-reads the same flag in its
				// own test; it lands after the batch above and before any GroupMarker.
				if ( FileSystemSyncView . IsInitialized ) columns . AddRange ( new AppendResult[] { new ExtraColumn<ItemType> ( false , false , false){} } ) ;
				// Runs only when this instance's DisableDefaultSort is false; when it is true the
				// entries keep whatever their constructors set and no GroupMarker is appended.
				if ( ! DisableDefaultSort )
				{
					// Pushes this instance's false setting down to every entry gathered so far,
					// overriding whatever each entry's constructor chose.
					foreach ( var column in columns )
					{
						var element = column ;
						element .DisableDefaultSort = false ;
					}

					// A null ColumnSource skips the scan. Only the first GroupMarker is taken,
					// because the break ends the scan; if none exists, nothing is appended.
					if ( ColumnSource != null ) foreach ( var candidate in ColumnSource . Columns )
					{
						var item = candidate ;
						if ( item is GroupMarker )
						{
							// Appended after the loop above, so this entry's DisableDefaultSort is
							// left as ColumnSource has it.
							columns .Add ( item ) ;
							break ;
						}

					}

				}

				// ToArray copies the list into a new array, so Items holds exactly the entries
				// gathered in this call.
				Items = columns . ToArray ( ) ;
			}

		}


		/// <summary>
		/// Same assembly as CatalogVariantA, but over AccessedSort and performed in BuildFilters.
		/// </summary>
		public class CatalogVariantB<ItemType> : FileListView10.AccessedSort<ItemType>
		{

			/// <summary>
			/// Parameterless constructor used by Clone; with no explicit base call, the base's
			/// parameterless constructor runs.
			/// </summary>
			public CatalogVariantB ( ){}
			public CatalogVariantB ( bool visible , bool sortable , bool hidden ) : base ( visible , sortable , hidden ){}
			public CatalogVariantB ( bool visible , bool sortable , bool filterable , bool hidden ) : base ( visible , sortable , filterable , hidden ){}
			/// <summary>
			/// Returns a new CatalogVariantB built with no arguments, not a copy of this instance's
			/// flags.
			/// </summary>
			public override AppendResult Clone ( ){return new CatalogVariantB <ItemType> ( );}

			/// <summary>
			/// Despite the name, this override builds the same column list and replaces Items with
			/// it. With IsInitialized true the batch has 14 entries, so Items holds 24, or 25 when
			/// a GroupMarker is found.
			/// </summary>
			protected override void BuildFilters ( )
			{
				var columns = new List < AppendResult > ( new AppendResult[] { new FileIdSorter<ItemType> ( false , false , false , false ) , new FileColumnSet<ItemType> ( true , false , false , false ) , new DateColumn<ItemType> ( true , false , false , false ) , new ShellSizeField<ItemType> ( true , false , false , false ) , new OwnerColumn<ItemType> ( true , true , false , false ) , new AttributesColumn<ItemType> ( true , false , false , false ) , new PathColumn<ItemType> ( true , false , false , false ) , new ShellPathField<ItemType> ( true , true , false , false ) , new ShellTagField<ItemType> ( true , true , false , false ) } ) ;
				// Lists CatalogVariantA, D and F but not B itself. CatalogVariantA is constructed
				// with its third argument true here, unlike the all-false CatalogVariantB entry in
				// CatalogVariantA's list.
				if ( FileSystemSyncView . IsInitialized ) columns . AddRange ( new AppendResult[] { new DocumentCommandSet<ItemType> ( false , false , false , true ) , new HiddenSizeColumn<ItemType> ( false , false , false , true ) , new HiddenDateColumn<ItemType> ( true , false , false , true ) , new SolutionCommandSet<ItemType> ( true , true , true , false ){}, new CodeCommandSet<ItemType> ( true , false , false , false ) , new DesignerCommandSet<ItemType> ( true , true , false , true ) , new ChecksumColumn<ItemType> ( false , false , true , false ) , new CatalogVariantA<ItemType> ( false , false , true , false ) , new CatalogVariantD<ItemType> ( true , true , true , false ) , new CatalogVariantF<ItemType> ( true , true , true , false ) , new DetailViewBuilder<ItemType> ( true , true , false , false ) , new PreviewViewBuilder<ItemType> ( true , true , false , false ) , new DefaultColumnSet<ItemType> ( true , true , false , false ) , new ArchiveColumn<ItemType> ( true , true , false , true){} } ) ;
				if ( FileSystemSyncView . IsInitialized ) columns . AddRange ( new AppendResult[] { new ExtraColumn<ItemType> ( false , false , false){} } ) ;
				// Skipped entirely when DisableDefaultSort is true, which leaves entry flags
				// untouched and adds no GroupMarker.
				if ( ! DisableDefaultSort ){
					foreach ( var column in columns ){
						var element = column;
						element .DisableDefaultSort = false ;
					}

					// When ColumnSource.Columns holds several GroupMarker entries, their order
					// there decides which one is taken; the rest are ignored.
					if ( ColumnSource != null ) foreach ( var candidate in ColumnSource . Columns ){
						var item = candidate;
						if ( item is GroupMarker ){
							columns .Add ( item );
							break ;
						}
					}

				}

				// Items is replaced with a new array rather than extended.
				Items = columns . ToArray ( );
			}

		}


		/// <summary>
		/// Derives from ArchiveFilter. Because C is never listed itself, its batch constructs all
		/// four of CatalogVariantA, B, D and F.
		/// </summary>
		public class CatalogVariantC<ItemType> : FileListView10.ArchiveFilter<ItemType>
		{

			public CatalogVariantC ( ){}
			public CatalogVariantC ( bool visible , bool sortable , bool hidden ) : base ( visible , sortable , hidden ){}
			public CatalogVariantC ( bool visible , bool sortable , bool filterable , bool hidden ) : base ( visible , sortable , filterable , hidden ){}
			/// <summary>
			/// New CatalogVariantC from the parameterless constructor; constructor flags of this
			/// instance are not copied.
			/// </summary>
			public override AppendResult Clone ( ){return new CatalogVariantC <ItemType> ( );}

			/// <summary>
			/// With IsInitialized true the batch is 15 entries, so Items ends with 9 + 15 + 1 = 25
			/// entries, or 26 when a GroupMarker is found. With the flag false it is 9 or 10.
			/// </summary>
			protected override void BuildFilters ( )
			{
				var columns = new List < AppendResult > ( new AppendResult[] { new FileIdSorter<ItemType> ( false , false , false , false ) , new FileColumnSet<ItemType> ( true , false , false , false ) , new DateColumn<ItemType> ( true , false , false , false ) , new ShellSizeField<ItemType> ( true , false , false , false ) , new OwnerColumn<ItemType> ( true , true , false , false ) , new AttributesColumn<ItemType> ( true , false , false , false ) , new PathColumn<ItemType> ( true , false , false , false ) , new ShellPathField<ItemType> ( true , true , false , false ) , new ShellTagField<ItemType> ( true , true , false , false ) } ) ;
				// Fifteen entries: CatalogVariantA, B, D and F all appear, between ChecksumColumn
				// and DetailViewBuilder.
				if ( FileSystemSyncView . IsInitialized ) columns . AddRange ( new AppendResult[] { new DocumentCommandSet<ItemType> ( false , false , false , true ) , new HiddenSizeColumn<ItemType> ( false , false , false , true ) , new HiddenDateColumn<ItemType> ( true , false , false , true ) , new SolutionCommandSet<ItemType> ( true , true , true , false ){}, new CodeCommandSet<ItemType> ( true , false , false , false ) , new DesignerCommandSet<ItemType> ( true , true , false , true ) , new ChecksumColumn<ItemType> ( false , false , true , false ) , new CatalogVariantA<ItemType> ( false , false , true , false ) , new CatalogVariantB<ItemType> ( false , false , false , false ) , new CatalogVariantD<ItemType> ( true , true , true , false ) , new CatalogVariantF<ItemType> ( true , true , true , false ) , new DetailViewBuilder<ItemType> ( true , true , false , false ) , new PreviewViewBuilder<ItemType> ( true , true , false , false ) , new DefaultColumnSet<ItemType> ( true , true , false , false ) , new ArchiveColumn<ItemType> ( true , true , false , true){} } ) ;
				if ( FileSystemSyncView . IsInitialized ) columns . AddRange ( new AppendResult[] { new ExtraColumn<ItemType> ( false , false , false){} } ) ;
				// Only a false DisableDefaultSort on this instance enables the flag reset and the
				// GroupMarker append below.
				if ( ! DisableDefaultSort )
				{
					foreach ( var column in columns )
					{
						var element = column ;
						element .DisableDefaultSort = false ;
					}

					// Null ColumnSource, or no GroupMarker in it, leaves the list unchanged.
					if ( ColumnSource != null ) foreach ( var candidate in ColumnSource . Columns )
					{
						var item = candidate ;
						if ( item is GroupMarker )
						{
							columns .Add ( item ) ;
							break ;
						}

					}

				}

				// The finished list becomes Items as a new array.
				Items = columns . ToArray ( ) ;
			}

		}


		/// <summary>
		/// Variant over AttributeSort; builds in BuildFilters.
		/// </summary>
		public class CatalogVariantD<ItemType> : FileListView10.AttributeSort<ItemType>
		{

			public CatalogVariantD ( ){}
			public CatalogVariantD ( bool visible , bool sortable , bool hidden ) : base ( visible , sortable , hidden ){}
			public CatalogVariantD ( bool visible , bool sortable , bool filterable , bool hidden ) : base ( visible , sortable , filterable , hidden ){}
			/// <summary>
			/// Clone ignores this instance's constructor arguments and uses the parameterless
			/// constructor.
			/// </summary>
			public override AppendResult Clone ( ){return new CatalogVariantD <ItemType> ( );}

			/// <summary>
			/// Fourteen batch entries here, since D leaves itself out; Items holds 24 or 25 entries
			/// with IsInitialized true, and 9 or 10 with it false.
			/// </summary>
			protected override void BuildFilters ( )
			{
				var columns = new List < AppendResult > ( new AppendResult[] { new FileIdSorter<ItemType> ( false , false , false , false ) , new FileColumnSet<ItemType> ( true , false , false , false ) , new DateColumn<ItemType> ( true , false , false , false ) , new ShellSizeField<ItemType> ( true , false , false , false ) , new OwnerColumn<ItemType> ( true , true , false , false ) , new AttributesColumn<ItemType> ( true , false , false , false ) , new PathColumn<ItemType> ( true , false , false , false ) , new ShellPathField<ItemType> ( true , true , false , false ) , new ShellTagField<ItemType> ( true , true , false , false ) } ) ;
				// Constructs CatalogVariantA, B and F, omitting CatalogVariantD itself.
				if ( FileSystemSyncView . IsInitialized ) columns . AddRange ( new AppendResult[] { new DocumentCommandSet<ItemType> ( false , false , false , true ) , new HiddenSizeColumn<ItemType> ( false , false , false , true ) , new HiddenDateColumn<ItemType> ( true , false , false , true ) , new SolutionCommandSet<ItemType> ( true , true , true , false ){}, new CodeCommandSet<ItemType> ( true , false , false , false ) , new DesignerCommandSet<ItemType> ( true , true , false , true ) , new ChecksumColumn<ItemType> ( false , false , true , false ) , new CatalogVariantA<ItemType> ( false , false , true , false ) , new CatalogVariantB<ItemType> ( false , false , false , false ) , new CatalogVariantF<ItemType> ( true , true , true , false ) , new DetailViewBuilder<ItemType> ( true , true , false , false ) , new PreviewViewBuilder<ItemType> ( true , true , false , false ) , new DefaultColumnSet<ItemType> ( true , true , false , false ) , new ArchiveColumn<ItemType> ( true , true , false , true){} } ) ;
				if ( FileSystemSyncView . IsInitialized ) columns . AddRange ( new AppendResult[] { new ExtraColumn<ItemType> ( false , false , false){} } ) ;
				// When this instance's DisableDefaultSort is true, both the reset and the
				// GroupMarker lookup are skipped.
				if ( ! DisableDefaultSort ){
					foreach ( var column in columns ){
						var element = column;
						element .DisableDefaultSort = false ;
					}

					// Stops at the first GroupMarker; entries of other types in
					// ColumnSource.Columns are never added.
					if ( ColumnSource != null ) foreach ( var candidate in ColumnSource . Columns ){
						var item = candidate;
						if ( item is GroupMarker ){
							columns .Add ( item );
							break ;
						}
					}

				}

				// Replaces Items with the newly gathered entries.
				Items = columns . ToArray ( );
			}

		}


		/// <summary>
		/// Variant over FileListView10.DefaultColumnSet, built in BuildColumns.
		/// </summary>
		public class CatalogVariantE<ItemType> : FileListView10.DefaultColumnSet<ItemType>
		{

			public CatalogVariantE ( ){}
			public CatalogVariantE ( bool visible , bool sortable , bool hidden ) : base ( visible , sortable , hidden ){}
			public CatalogVariantE ( bool visible , bool sortable , bool filterable , bool hidden ) : base ( visible , sortable , filterable , hidden ){}
			/// <summary>
			/// Clone yields a fresh default-constructed CatalogVariantE.
			/// </summary>
			public override AppendResult Clone ( ){return new CatalogVariantE <ItemType> ( );}

			/// <summary>
			/// The batch holds 15 entries because E is not among the listed variants: 9 + 15 + 1 =
			/// 25 entries, plus one when a GroupMarker exists.
			/// </summary>
			protected override void BuildColumns ( )
			{
				var columns = new List < AppendResult > ( new AppendResult[] { new FileIdSorter<ItemType> ( false , false , false , false ) , new FileColumnSet<ItemType> ( true , false , false , false ) , new DateColumn<ItemType> ( true , false , false , false ) , new ShellSizeField<ItemType> ( true , false , false , false ) , new OwnerColumn<ItemType> ( true , true , false , false ) , new AttributesColumn<ItemType> ( true , false , false , false ) , new PathColumn<ItemType> ( true , false , false , false ) , new ShellPathField<ItemType> ( true , true , false , false ) , new ShellTagField<ItemType> ( true , true , false , false ) } ) ;
				// Same 15-entry batch as CatalogVariantC, including CatalogVariantA, B, D and F.
				if ( FileSystemSyncView . IsInitialized ) columns . AddRange ( new AppendResult[] { new DocumentCommandSet<ItemType> ( false , false , false , true ) , new HiddenSizeColumn<ItemType> ( false , false , false , true ) , new HiddenDateColumn<ItemType> ( true , false , false , true ) , new SolutionCommandSet<ItemType> ( true , true , true , false ){}, new CodeCommandSet<ItemType> ( true , false , false , false ) , new DesignerCommandSet<ItemType> ( true , true , false , true ) , new ChecksumColumn<ItemType> ( false , false , true , false ) , new CatalogVariantA<ItemType> ( false , false , true , false ) , new CatalogVariantB<ItemType> ( false , false , false , false ) , new CatalogVariantD<ItemType> ( true , true , true , false ) , new CatalogVariantF<ItemType> ( true , true , true , false ) , new DetailViewBuilder<ItemType> ( true , true , false , false ) , new PreviewViewBuilder<ItemType> ( true , true , false , false ) , new DefaultColumnSet<ItemType> ( true , true , false , false ) , new ArchiveColumn<ItemType> ( true , true , false , true){} } ) ;
				if ( FileSystemSyncView . IsInitialized ) columns . AddRange ( new AppendResult[] { new ExtraColumn<ItemType> ( false , false , false){} } ) ;
				// With DisableDefaultSort true, the entries keep their constructor-set flags and
				// Items has no GroupMarker.
				if ( ! DisableDefaultSort )
				{
					foreach ( var column in columns )
					{
						var element = column ;
						element .DisableDefaultSort = false ;
					}

					// Scans ColumnSource.Columns only while ColumnSource is non-null and takes at
					// most one GroupMarker.
					if ( ColumnSource != null ) foreach ( var candidate in ColumnSource . Columns )
					{
						var item = candidate ;
						if ( item is GroupMarker )
						{
							columns .Add ( item ) ;
							break ;
						}

					}

				}

				// Items is overwritten with this call's entries.
				Items = columns . ToArray ( ) ;
			}

		}


		/// <summary>
		/// Variant over EncryptedSort, built in BuildColumns.
		/// </summary>
		public class CatalogVariantF<ItemType> : FileListView10.EncryptedSort<ItemType>
		{

			public CatalogVariantF ( ){}
			public CatalogVariantF ( bool visible , bool sortable , bool hidden ) : base ( visible , sortable , hidden ){}
			public CatalogVariantF ( bool visible , bool sortable , bool filterable , bool hidden ) : base ( visible , sortable , filterable , hidden ){}
			/// <summary>
			/// Clone uses the parameterless constructor, so flags passed to this instance do not
			/// reach the copy.
			/// </summary>
			public override AppendResult Clone ( ){return new CatalogVariantF <ItemType> ( );}

			/// <summary>
			/// Fourteen batch entries, since F omits itself; Items ends at 24 or 25 entries when
			/// IsInitialized is true.
			/// </summary>
			protected override void BuildColumns ( )
			{
				var columns = new List < AppendResult > ( new AppendResult[] { new FileIdSorter<ItemType> ( false , false , false , false ) , new FileColumnSet<ItemType> ( true , false , false , false ) , new DateColumn<ItemType> ( true , false , false , false ) , new ShellSizeField<ItemType> ( true , false , false , false ) , new OwnerColumn<ItemType> ( true , true , false , false ) , new AttributesColumn<ItemType> ( true , false , false , false ) , new PathColumn<ItemType> ( true , false , false , false ) , new ShellPathField<ItemType> ( true , true , false , false ) , new ShellTagField<ItemType> ( true , true , false , false ) } ) ;
				// Constructs CatalogVariantA, B and D but not CatalogVariantF.
				if ( FileSystemSyncView . IsInitialized ) columns . AddRange ( new AppendResult[] { new DocumentCommandSet<ItemType> ( false , false , false , true ) , new HiddenSizeColumn<ItemType> ( false , false , false , true ) , new HiddenDateColumn<ItemType> ( true , false , false , true ) , new SolutionCommandSet<ItemType> ( true , true , true , false ){}, new CodeCommandSet<ItemType> ( true , false , false , false ) , new DesignerCommandSet<ItemType> ( true , true , false , true ) , new ChecksumColumn<ItemType> ( false , false , true , false ) , new CatalogVariantA<ItemType> ( false , false , true , false ) , new CatalogVariantB<ItemType> ( false , false , false , false ) , new CatalogVariantD<ItemType> ( true , true , true , false ) , new DetailViewBuilder<ItemType> ( true , true , false , false ) , new PreviewViewBuilder<ItemType> ( true , true , false , false ) , new DefaultColumnSet<ItemType> ( true , true , false , false ) , new ArchiveColumn<ItemType> ( true , true , false , true){} } ) ;
				if ( FileSystemSyncView . IsInitialized ) columns . AddRange ( new AppendResult[] { new ExtraColumn<ItemType> ( false , false , false){} } ) ;
				// The reset and GroupMarker append only happen when this instance's
				// DisableDefaultSort is false.
				if ( ! DisableDefaultSort )
				{
					foreach ( var column in columns )
					{
						var element = column ;
						element .DisableDefaultSort = false ;
					}

					// First GroupMarker only; a null ColumnSource or no match adds nothing.
					if ( ColumnSource != null ) foreach ( var candidate in ColumnSource . Columns )
					{
						var item = candidate ;
						if ( item is GroupMarker )
						{
							columns .Add ( item ) ;
							break ;
						}

					}

				}

				// The gathered list replaces Items as a new array.
				Items = columns . ToArray ( ) ;
			}

		}


		/// <summary>
		/// Variant over HiddenSort, built in BuildColumns.
		/// </summary>
		public class CatalogVariantG<ItemType> : FileListView10.HiddenSort<ItemType>
		{

			public CatalogVariantG ( ){}
			public CatalogVariantG ( bool visible , bool sortable , bool hidden ) : base ( visible , sortable , hidden ){}
			public CatalogVariantG ( bool visible , bool sortable , bool filterable , bool hidden ) : base ( visible , sortable , filterable , hidden ){}
			/// <summary>
			/// Returns a default-constructed CatalogVariantG, not a copy of this instance's flags.
			/// </summary>
			public override AppendResult Clone ( ){return new CatalogVariantG <ItemType> ( );}

			/// <summary>
			/// Since G is never listed, the batch has 15 entries, giving 25 or 26 entries in Items
			/// with IsInitialized true.
			/// </summary>
			protected override void BuildColumns ( )
			{
				var columns = new List < AppendResult > ( new AppendResult[] { new FileIdSorter<ItemType> ( false , false , false , false ) , new FileColumnSet<ItemType> ( true , false , false , false ) , new DateColumn<ItemType> ( true , false , false , false ) , new ShellSizeField<ItemType> ( true , false , false , false ) , new OwnerColumn<ItemType> ( true , true , false , false ) , new AttributesColumn<ItemType> ( true , false , false , false ) , new PathColumn<ItemType> ( true , false , false , false ) , new ShellPathField<ItemType> ( true , true , false , false ) , new ShellTagField<ItemType> ( true , true , false , false ) } ) ;
				// Lists all of CatalogVariantA, B, D and F.
				if ( FileSystemSyncView . IsInitialized ) columns . AddRange ( new AppendResult[] { new DocumentCommandSet<ItemType> ( false , false , false , true ) , new HiddenSizeColumn<ItemType> ( false , false , false , true ) , new HiddenDateColumn<ItemType> ( true , false , false , true ) , new SolutionCommandSet<ItemType> ( true , true , true , false ){}, new CodeCommandSet<ItemType> ( true , false , false , false ) , new DesignerCommandSet<ItemType> ( true , true , false , true ) , new ChecksumColumn<ItemType> ( false , false , true , false ) , new CatalogVariantA<ItemType> ( false , false , true , false ) , new CatalogVariantB<ItemType> ( false , false , false , false ) , new CatalogVariantD<ItemType> ( true , true , true , false ) , new CatalogVariantF<ItemType> ( true , true , true , false ) , new DetailViewBuilder<ItemType> ( true , true , false , false ) , new PreviewViewBuilder<ItemType> ( true , true , false , false ) , new DefaultColumnSet<ItemType> ( true , true , false , false ) , new ArchiveColumn<ItemType> ( true , true , false , true){} } ) ;
				if ( FileSystemSyncView . IsInitialized ) columns . AddRange ( new AppendResult[] { new ExtraColumn<ItemType> ( false , false , false){} } ) ;
				// All of the following is skipped when DisableDefaultSort is true.
				if ( ! DisableDefaultSort ){
					foreach ( var column in columns ){
						var element = column;
						element .DisableDefaultSort = false ;
					}

					// Takes the first GroupMarker and stops; later ones are ignored.
					if ( ColumnSource != null ) foreach ( var candidate in ColumnSource . Columns ){
						var item = candidate;
						if ( item is GroupMarker ){
							columns .Add ( item );
							break ;
						}
					}

				}

				// Items gets a new array of the gathered entries.
				Items = columns . ToArray ( );
			}

		}


		/// <summary>
		/// Variant over NormalSort, built in BuildColumns.
		/// </summary>
		public class CatalogVariantH<ItemType> : FileListView10.NormalSort<ItemType>
		{

			public CatalogVariantH ( ){}
			public CatalogVariantH ( bool visible , bool sortable , bool hidden ) : base ( visible , sortable , hidden ){}
			public CatalogVariantH ( bool visible , bool sortable , bool filterable , bool hidden ) : base ( visible , sortable , filterable , hidden ){}
			/// <summary>
			/// Clone builds a new CatalogVariantH with no arguments.
			/// </summary>
			public override AppendResult Clone ( ){return new CatalogVariantH <ItemType> ( );}

			/// <summary>
			/// The 15-entry batch gives 25 entries with IsInitialized true, or 26 with a
			/// GroupMarker; with the flag false Items has 9 or 10.
			/// </summary>
			protected override void BuildColumns ( )
			{
				var columns = new List < AppendResult > ( new AppendResult[] { new FileIdSorter<ItemType> ( false , false , false , false ) , new FileColumnSet<ItemType> ( true , false , false , false ) , new DateColumn<ItemType> ( true , false , false , false ) , new ShellSizeField<ItemType> ( true , false , false , false ) , new OwnerColumn<ItemType> ( true , true , false , false ) , new AttributesColumn<ItemType> ( true , false , false , false ) , new PathColumn<ItemType> ( true , false , false , false ) , new ShellPathField<ItemType> ( true , true , false , false ) , new ShellTagField<ItemType> ( true , true , false , false ) } ) ;
				// Same batch as CatalogVariantG, listing CatalogVariantA, B, D and F.
				if ( FileSystemSyncView . IsInitialized ) columns . AddRange ( new AppendResult[] { new DocumentCommandSet<ItemType> ( false , false , false , true ) , new HiddenSizeColumn<ItemType> ( false , false , false , true ) , new HiddenDateColumn<ItemType> ( true , false , false , true ) , new SolutionCommandSet<ItemType> ( true , true , true , false ){}, new CodeCommandSet<ItemType> ( true , false , false , false ) , new DesignerCommandSet<ItemType> ( true , true , false , true ) , new ChecksumColumn<ItemType> ( false , false , true , false ) , new CatalogVariantA<ItemType> ( false , false , true , false ) , new CatalogVariantB<ItemType> ( false , false , false , false ) , new CatalogVariantD<ItemType> ( true , true , true , false ) , new CatalogVariantF<ItemType> ( true , true , true , false ) , new DetailViewBuilder<ItemType> ( true , true , false , false ) , new PreviewViewBuilder<ItemType> ( true , true , false , false ) , new DefaultColumnSet<ItemType> ( true , true , false , false ) , new ArchiveColumn<ItemType> ( true , true , false , true){} } ) ;
				if ( FileSystemSyncView . IsInitialized ) columns . AddRange ( new AppendResult[] { new ExtraColumn<ItemType> ( false , false , false){} } ) ;
				// Entry flags are forced only while this instance's DisableDefaultSort is false.
				if ( ! DisableDefaultSort )
				{
					foreach ( var column in columns )
					{
						var element = column ;
						element .DisableDefaultSort = false ;
					}

					// Null ColumnSource skips the lookup; otherwise at most one GroupMarker is
					// appended, after the flag reset.
					if ( ColumnSource != null ) foreach ( var candidate in ColumnSource . Columns )
					{
						var item = candidate ;
						if ( item is GroupMarker )
						{
							columns .Add ( item ) ;
							break ;
						}

					}

				}

				// Items is replaced, not merged with earlier contents.
				Items = columns . ToArray ( ) ;
			}

		}


		public partial class CatalogVariantI<ItemType> : FileListView10.NotContentIndexedFilter<ItemType>
		{

			/// <summary>
			/// Parameterless constructor used by Clone below; the base's parameterless constructor
			/// runs.
			/// </summary>
			public CatalogVariantI ( ){}
			public CatalogVariantI ( bool visible , bool sortable , bool hidden ) : base ( visible , sortable , hidden ){}
			public CatalogVariantI ( bool visible , bool sortable , bool filterable , bool hidden ) : base ( visible , sortable , filterable , hidden ){}
			/// <summary>
			/// Clone returns a fresh CatalogVariantI and passes none of this instance's constructor
			/// flags along.
			/// </summary>
			public override AppendResult Clone ( ){return new CatalogVariantI <ItemType> ( );}
		}



	}


}
