/*
 * Builds the column rosters for a set of generic column classes nested in FileListView12 and
 * publishes each roster through Items. Each class's build override starts from the same ten
 * AppendResult entries. It then adds three more groups, but only while
 * FileSystemSyncView.IsInitialized is true, and the second of those groups leaves out the class
 * doing the building. Unless the builder's own DisableDefaultSort is set, every entry then has
 * DisableDefaultSort cleared, and the first GroupMarker found in ColumnSource.Columns is appended
 * last. The constructors only forward their flags to FileListView17 base types, and the clone
 * overrides return instances made with the parameterless constructor.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;

#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public  partial class              FileListView12 : DependencyObject, IPagedDocument
	{
		
		
		public  partial class              DateColumn<ItemType> : FileListView17.DateSortColumn<ItemType>
		{
		
			/// <summary>
			/// Fills Items for a DateColumn from the inherited DisableDefaultSort and ColumnSource,
			/// using whatever values they hold when it runs. Suppose FileSystemSyncView is
			/// initialized, DisableDefaultSort is false and ColumnSource.Columns holds a
			/// GroupMarker: the array then has 10 + 7 + 15 + 1 + 1 = 34 entries. If
			/// FileSystemSyncView is not initialized, only the first ten remain, plus the marker if
			/// one is found.
			/// </summary>
			protected      override void BuildPropertyCriteria()
			{
    // Working list for this call. Every entry except an appended GroupMarker is constructed anew
    // here, so nothing is shared with the Items array of an earlier call.
    global::System.Collections.Generic.List<AppendResult> columns;
    // Holds each ColumnSource entry while the loop near the end looks for a GroupMarker; nothing
    // else in the method reads it.
    AppendResult column;
    // The ten leading entries that every roster has, whatever the state of FileSystemSyncView.
    // NameColumn is the only one built with all four flags false; the other nine pass true first
    // and false for the rest.
    columns =
                new global::System.Collections.Generic.List<AppendResult>(
                    new AppendResult[] {
                            new FileListView12.NameColumn<ItemType>(false, false, false, false), 
                            new FileListView12.CameraModelColumn<ItemType>(true, false, false, false), 
                            new FileListView12.CameraManufacturerColumn<ItemType>(true, false, false, false), 
                            new FileListView12.ApertureSort<ItemType>(true, false, false, false), 
                            new FileListView12.GpsAltitudeRefSort<ItemType>(true, false, false, false), 
                            new FileListView12.BookmarkItem<ItemType>(true, false, false, false), 
                            new FileListView12.ExifSortCriterion4<ItemType>(true, false, false, false), 
                            new FileListView12.CopyrightColumn<ItemType>(true, false, false, false), 
                            new FileListView12.ExifSortCriterion6<ItemType>(true, false, false, false), 
                            new FileListView12.ExifSortCriterion7<ItemType>(true, false, false, false)});
                    if (FileSystemSyncView.IsInitialized)
                    {
                        columns.AddRange(
                            new AppendResult[] {
                                    new FileListView12.SizeColumn<ItemType>(true, false, false, false), 
                                    new FileListView12.TypeColumn<ItemType>(true, false, false, false), 
                                    new FileListView12.ArchiveNode<ItemType>(true, true, false, false), 
                                    new FileListView12.OwnerColumn<ItemType>(true, false, false, false), 
                                    new FileListView12.PathColumn<ItemType>(true, false, false, false), 
                                    new FileListView12.CopyrightSort<ItemType>(true, true, false, false), 
                                    new FileListView12.ModifiedColumn<ItemType>(true, true, false, false)});
                    }
                    // Third group of fifteen entries, behind the same condition. The flag is read
                    // again here rather than kept from the check above. The entries keep the order
                    // written here in the final array.
                    if (FileSystemSyncView.IsInitialized)
                    {
                        // CheckColumn2, CheckColumn, ApertureColumn, TagColumn and CameraOwnerSort
                        // are the five entries in this group whose last flag is true.
                        columns.AddRange(
                            new AppendResult[] {
                                    new FileListView12.CheckColumn2<ItemType>(false, false, false, true), 
                                    new FileListView12.CheckColumn<ItemType>(false, false, false, true), 
                                    new FileListView12.ApertureColumn<ItemType>(true, false, false, true), 
                                    new FileListView12.ActionColumn2<ItemType>(true, true, true, false), 
                                    new FileListView12.ExifSortCriterion20<ItemType>(true, false, false, false), 
                                    new FileListView12.TagColumn<ItemType>(true, true, false, true), 
                                    new FileListView12.AccessColumn<ItemType>(false, false, true, false), 
                                    new FileListView12.CommentColumn<ItemType>(false, false, true, false), 
                                    new FileListView12.CommentColumn2<ItemType>(false, false, false, false), 
                                    new FileListView12.ChecksumColumn2<ItemType>(true, true, true, false), 
                                    new FileListView12.CardView<ItemType>(true, true, true, false), 
                                    new FileListView12.DefaultColumnSet<ItemType>(true, true, false, false), 
                                    new FileListView12.ActionColumn<ItemType>(true, true, false, false), 
                                    new FileListView12.ChecksumColumn<ItemType>(true, true, false, false), 
                                    new FileListView12.CameraOwnerSort<ItemType>(true, true, false, true)});
                    }
                    // A single ExifSortCriterion31, built through a three-flag constructor where
                    // every other entry uses four flags. It is the last newly built entry, so only
                    // a GroupMarker can follow it.
                    if (FileSystemSyncView.IsInitialized)
                    {
                        columns.AddRange(
                            new AppendResult[] {
                                    new FileListView12.ExifSortCriterion31<ItemType>(false, false, false)});
                    }
                    // The cleanup and marker lookup run only when this column's own
                    // DisableDefaultSort is false. When it is true, each entry keeps the
                    // DisableDefaultSort its constructor left and ColumnSource is never read.
                    if (!DisableDefaultSort)
                    {
                        // Runs before the marker is appended, so the GroupMarker taken from
                        // ColumnSource is not reset by this loop.
                        foreach (AppendResult item in columns)
                        {
                            // Clears the flag on each built entry, whatever the four constructor
                            // flags were.
                            item.DisableDefaultSort = false;
                        }
                        // A null ColumnSource skips the search, so the array then ends with
                        // ExifSortCriterion31 (or with the tenth entry if FileSystemSyncView is
                        // not initialized).
                        if (ColumnSource != null)
                        {
                            // Walks ColumnSource.Columns in order. If no element is a GroupMarker,
                            // the loop ends without adding anything.
                            foreach (AppendResult source in ColumnSource.Columns)
                            {
                                column = source;
                                // A type test only: the first element that is a GroupMarker is
                                // taken, whatever its position.
                                if (column is GroupMarker)
                                {
                                    // Appends the element from ColumnSource.Columns itself rather
                                    // than building a new one, so it becomes the final element of
                                    // Items.
                                    columns.Add(column);
                                    // Stops at the first match, so at most one marker is added
                                    // even when ColumnSource.Columns holds several.
                                    break;
                                }
                            }
                        }
                    }
                    // Publishes a fixed-size array copied from the list. Each call replaces the
                    // array from the previous call.
                    Items = columns.ToArray();
			}
		}
		
		/// <summary>
		/// Column class deriving from FileListView17.TakenOnSortCriterion. Every other builder here
		/// includes it in its second group, always constructed as (true, false, false, false).
		/// </summary>
		public  class              TypeColumn<ItemType> : FileListView17.TakenOnSortCriterion<ItemType>
		{
		
			/// <summary>
			/// Parameterless constructor, which CloneTakenOn uses; the flag values are whatever the
			/// base type's parameterless constructor sets.
			/// </summary>
			public          TypeColumn()
			{
			}
			
			/// <summary>
			/// Three-flag overload, passed unchanged to TakenOnSortCriterion. The rosters built in
			/// this file use the four-flag form for TypeColumn instead.
			/// </summary>
			public          TypeColumn(bool primaryFlag, bool secondaryFlag, bool lastFlag) :
					base(primaryFlag, secondaryFlag, lastFlag)
			{
			}
			
			/// <summary>
			/// Four-flag overload, which every roster in this file calls with (true, false, false,
			/// false).
			/// </summary>
			public          TypeColumn(bool primaryFlag, bool secondaryFlag, bool tertiaryFlag, bool lastFlag) :
					base(primaryFlag, secondaryFlag, tertiaryFlag, lastFlag)
			{
			}
		
			/// <summary>
			/// Returns a new TypeColumn from the parameterless constructor. The flags passed to
			/// this instance and its Items are not copied onto the result by this method.
			/// </summary>
			public override AppendResult CloneTakenOn()
			{
				return new FileListView12.TypeColumn<ItemType>();
			}
		
			/// <summary>
			/// Follows the same steps as DateColumn's BuildPropertyCriteria. The only change is in
			/// the second group, where TypeColumn is left out and DateColumn fills its slot right
			/// after SizeColumn. With every condition met the result again has 34 entries.
			/// </summary>
			protected      override void BuildTakenOnCriteria()
			{
    // Fresh list per call. Items is replaced wholesale at the end, never appended to.
    global::System.Collections.Generic.List<AppendResult> columns;
    AppendResult column;
    // The same ten leading entries as every roster here, in the same order.
    columns =
                new global::System.Collections.Generic.List<AppendResult>(
                    new AppendResult[] {
                            new FileListView12.NameColumn<ItemType>(false, false, false, false), 
                            new FileListView12.CameraModelColumn<ItemType>(true, false, false, false), 
                            new FileListView12.CameraManufacturerColumn<ItemType>(true, false, false, false), 
                            new FileListView12.ApertureSort<ItemType>(true, false, false, false), 
                            new FileListView12.GpsAltitudeRefSort<ItemType>(true, false, false, false), 
                            new FileListView12.BookmarkItem<ItemType>(true, false, false, false), 
                            new FileListView12.ExifSortCriterion4<ItemType>(true, false, false, false), 
                            new FileListView12.CopyrightColumn<ItemType>(true, false, false, false), 
                            new FileListView12.ExifSortCriterion6<ItemType>(true, false, false, false), 
                            new FileListView12.ExifSortCriterion7<ItemType>(true, false, false, false)});
                                    if (FileSystemSyncView.IsInitialized)
                    {
                        columns.AddRange(
                            new AppendResult[] {
                                    new FileListView12.SizeColumn<ItemType>(true, false, false, false), 
                                    new FileListView12.DateColumn<ItemType>(true, false, false, false), 
                                    new FileListView12.ArchiveNode<ItemType>(true, true, false, false), 
                                    new FileListView12.OwnerColumn<ItemType>(true, false, false, false), 
                                    new FileListView12.PathColumn<ItemType>(true, false, false, false), 
                                    new FileListView12.CopyrightSort<ItemType>(true, true, false, false), 
                                    new FileListView12.ModifiedColumn<ItemType>(true, true, false, false)});
                    }
                    // The fifteen-entry group is identical in every builder here, so changes to it
                    // must be repeated in each class to keep the rosters alike.
                    if (FileSystemSyncView.IsInitialized)
                    {
                        columns.AddRange(
                            new AppendResult[] {
                                    new FileListView12.CheckColumn2<ItemType>(false, false, false, true), 
                                    new FileListView12.CheckColumn<ItemType>(false, false, false, true), 
                                    new FileListView12.ApertureColumn<ItemType>(true, false, false, true), 
                                    new FileListView12.ActionColumn2<ItemType>(true, true, true, false), 
                                    new FileListView12.ExifSortCriterion20<ItemType>(true, false, false, false), 
                                    new FileListView12.TagColumn<ItemType>(true, true, false, true), 
                                    new FileListView12.AccessColumn<ItemType>(false, false, true, false), 
                                    new FileListView12.CommentColumn<ItemType>(false, false, true, false), 
                                    new FileListView12.CommentColumn2<ItemType>(false, false, false, false), 
                                    new FileListView12.ChecksumColumn2<ItemType>(true, true, true, false), 
                                    new FileListView12.CardView<ItemType>(true, true, true, false), 
                                    new FileListView12.DefaultColumnSet<ItemType>(true, true, false, false), 
                                    new FileListView12.ActionColumn<ItemType>(true, true, false, false), 
                                    new FileListView12.ChecksumColumn<ItemType>(true, true, false, false), 
                                    new FileListView12.CameraOwnerSort<ItemType>(true, true, false, true)});
                    }
                    // ExifSortCriterion31 closes the built part of the roster.
                    if (FileSystemSyncView.IsInitialized)
                    {
                        columns.AddRange(
                            new AppendResult[] {
                                    new FileListView12.ExifSortCriterion31<ItemType>(false, false, false)});
                    }
                    // If this TypeColumn's DisableDefaultSort is true, the roster stops at 33
                    // entries with FileSystemSyncView initialized, or 10 without, and no marker is
                    // looked up.
                    if (!DisableDefaultSort)
                    {
                        foreach (AppendResult item in columns)
                        {
                            item.DisableDefaultSort = false;
                        }
                        if (ColumnSource != null)
                        {
                            // Only the first GroupMarker in ColumnSource.Columns is copied in; a
                            // source without one adds nothing.
                            foreach (AppendResult source in ColumnSource.Columns)
                            {
                                column = source;
                                if (column is GroupMarker)
                                {
                                    columns.Add(column);
                                    break;
                                }
                            }
                        }
                    }
                    // Stores the finished roster. Its length is 10, 11, 33 or 34, depending on
                    // FileSystemSyncView, DisableDefaultSort and whether a marker was found.
                    Items = columns.ToArray();
			}
		}
		
		public  class              ArchiveNode<ItemType> : FileListView17.RatingSortColumn<ItemType>
		{
		
			/// <summary>
			/// Used by CloneRating; it sets nothing itself beyond what the RatingSortColumn base
			/// does.
			/// </summary>
			public          ArchiveNode()
			{
			}
			
			/// <summary>
			/// Three-flag overload forwarded to RatingSortColumn unchanged.
			/// </summary>
			public          ArchiveNode(bool primaryFlag, bool secondaryFlag, bool lastFlag) :
					base(primaryFlag, secondaryFlag, lastFlag)
			{
			}
			
			/// <summary>
			/// Four-flag overload; the second flag is true at every call site in this file.
			/// </summary>
			public          ArchiveNode(bool primaryFlag, bool secondaryFlag, bool tertiaryFlag, bool lastFlag) :
					base(primaryFlag, secondaryFlag, tertiaryFlag, lastFlag)
			{
			}
		
			/// <summary>
			/// Produces a default-constructed ArchiveNode, so the (true, true, false, false) flags
			/// an entry was built with are not passed to the copy by this method.
			/// </summary>
			public override AppendResult CloneRating()
			{
				return new FileListView12.ArchiveNode<ItemType>();
			}
		
			/// <summary>
			/// Rating variant of the shared build sequence. The second group here leaves out
			/// ArchiveNode, so TypeColumn is followed directly by OwnerColumn. All other groups and
			/// the marker step match the other builders.
			/// </summary>
			protected      override void BuildRatingCriteria()
			{
    global::System.Collections.Generic.List<AppendResult> columns;
    AppendResult column;
    columns =
                new global::System.Collections.Generic.List<AppendResult>(
                    new AppendResult[] {
                            new FileListView12.NameColumn<ItemType>(false, false, false, false), 
                            new FileListView12.CameraModelColumn<ItemType>(true, false, false, false), 
                            new FileListView12.CameraManufacturerColumn<ItemType>(true, false, false, false), 
                            new FileListView12.ApertureSort<ItemType>(true, false, false, false), 
                            new FileListView12.GpsAltitudeRefSort<ItemType>(true, false, false, false), 
                            new FileListView12.BookmarkItem<ItemType>(true, false, false, false), 
                            new FileListView12.ExifSortCriterion4<ItemType>(true, false, false, false), 
                            new FileListView12.CopyrightColumn<ItemType>(true, false, false, false), 
                            new FileListView12.ExifSortCriterion6<ItemType>(true, false, false, false), 
                            new FileListView12.ExifSortCriterion7<ItemType>(true, false, false, false)});
                                    if (FileSystemSyncView.IsInitialized)
                    {
                        columns.AddRange(
                            new AppendResult[] {
                                    new FileListView12.SizeColumn<ItemType>(true, false, false, false), 
                                    new FileListView12.DateColumn<ItemType>(true, false, false, false), 
                                    new FileListView12.TypeColumn<ItemType>(true, false, false, false), 
                                    new FileListView12.OwnerColumn<ItemType>(true, false, false, false), 
                                    new FileListView12.PathColumn<ItemType>(true, false, false, false), 
                                    new FileListView12.CopyrightSort<ItemType>(true, true, false, false), 
                                    new FileListView12.ModifiedColumn<ItemType>(true, true, false, false)});
                    }
                    // Third group, unchanged from the other builders and read against the same
                    // flag.
                    if (FileSystemSyncView.IsInitialized)
                    {
                        columns.AddRange(
                            new AppendResult[] {
                                    new FileListView12.CheckColumn2<ItemType>(false, false, false, true), 
                                    new FileListView12.CheckColumn<ItemType>(false, false, false, true), 
                                    new FileListView12.ApertureColumn<ItemType>(true, false, false, true), 
                                    new FileListView12.ActionColumn2<ItemType>(true, true, true, false), 
                                    new FileListView12.ExifSortCriterion20<ItemType>(true, false, false, false), 
                                    new FileListView12.TagColumn<ItemType>(true, true, false, true), 
                                    new FileListView12.AccessColumn<ItemType>(false, false, true, false), 
                                    new FileListView12.CommentColumn<ItemType>(false, false, true, false), 
                                    new FileListView12.CommentColumn2<ItemType>(false, false, false, false), 
                                    new FileListView12.ChecksumColumn2<ItemType>(true, true, true, false), 
                                    new FileListView12.CardView<ItemType>(true, true, true, false), 
                                    new FileListView12.DefaultColumnSet<ItemType>(true, true, false, false), 
                                    new FileListView12.ActionColumn<ItemType>(true, true, false, false), 
                                    new FileListView12.ChecksumColumn<ItemType>(true, true, false, false), 
                                    new FileListView12.CameraOwnerSort<ItemType>(true, true, false, true)});
                    }
                    if (FileSystemSyncView.IsInitialized)
                    {
                        columns.AddRange(
                            new AppendResult[] {
                                    new FileListView12.ExifSortCriterion31<ItemType>(false, false, false)});
                    }
                    // With DisableDefaultSort false, every entry built above is cleared before the
                    // marker search, so no entry in the final array keeps a constructor-set
                    // DisableDefaultSort.
                    if (!DisableDefaultSort)
                    {
                        foreach (AppendResult item in columns)
                        {
                            item.DisableDefaultSort = false;
                        }
                        if (ColumnSource != null)
                        {
                            foreach (AppendResult source in ColumnSource.Columns)
                            {
                                column = source;
                                // GroupMarker is matched by type; the first match ends the search.
                                if (column is GroupMarker)
                                {
                                    columns.Add(column);
                                    break;
                                }
                            }
                        }
                    }
                    // Replaces Items with the array for this ArchiveNode.
                    Items = columns.ToArray();
			}
		}
		
		/// <summary>
		/// Column class deriving from FileListView17.ImageColumnSet. It is never an entry in any
		/// roster in this file, so its own second group lists all eight siblings.
		/// </summary>
		public  class              ImageNode<ItemType> : FileListView17.ImageColumnSet<ItemType>
		{
		
			/// <summary>
			/// Parameterless constructor used by CloneUri.
			/// </summary>
			public          ImageNode()
			{
			}
			
			/// <summary>
			/// Three-flag overload passed to ImageColumnSet.
			/// </summary>
			public          ImageNode(bool primaryFlag, bool secondaryFlag, bool lastFlag) :
					base(primaryFlag, secondaryFlag, lastFlag)
			{
			}
			
			/// <summary>
			/// Four-flag overload passed to ImageColumnSet; no roster here constructs ImageNode, so
			/// only outside callers would use it.
			/// </summary>
			public          ImageNode(bool primaryFlag, bool secondaryFlag, bool tertiaryFlag, bool lastFlag) :
					base(primaryFlag, secondaryFlag, tertiaryFlag, lastFlag)
			{
			}
		
			/// <summary>
			/// Returns a new ImageNode built with the parameterless constructor. This instance's
			/// flags and Items are not transferred by this method.
			/// </summary>
			public override AppendResult CloneUri()
			{
				return new FileListView12.ImageNode<ItemType>();
			}
		
			/// <summary>
			/// Has one more entry than the other builders, because nothing is removed from the
			/// second group. That gives 10 + 8 + 15 + 1 = 34 without a marker and 35 with one, or
			/// 10 and 11 when FileSystemSyncView is not initialized.
			/// </summary>
			protected      override void BuildColumns()
			{
    global::System.Collections.Generic.List<AppendResult> columns;
    AppendResult column;
    columns =
                new global::System.Collections.Generic.List<AppendResult>(
                    new AppendResult[] {
                            new FileListView12.NameColumn<ItemType>(false, false, false, false), 
                            new FileListView12.CameraModelColumn<ItemType>(true, false, false, false), 
                            new FileListView12.CameraManufacturerColumn<ItemType>(true, false, false, false), 
                            new FileListView12.ApertureSort<ItemType>(true, false, false, false), 
                            new FileListView12.GpsAltitudeRefSort<ItemType>(true, false, false, false), 
                            new FileListView12.BookmarkItem<ItemType>(true, false, false, false), 
                            new FileListView12.ExifSortCriterion4<ItemType>(true, false, false, false), 
                            new FileListView12.CopyrightColumn<ItemType>(true, false, false, false), 
                            new FileListView12.ExifSortCriterion6<ItemType>(true, false, false, false), 
                            new FileListView12.ExifSortCriterion7<ItemType>(true, false, false, false)});
                                    if (FileSystemSyncView.IsInitialized)
                    {
                        columns.AddRange(
                            new AppendResult[] {
                                    new FileListView12.SizeColumn<ItemType>(true, false, false, false), 
                                    new FileListView12.DateColumn<ItemType>(true, false, false, false), 
                                    new FileListView12.TypeColumn<ItemType>(true, false, false, false), 
                                    new FileListView12.ArchiveNode<ItemType>(true, true, false, false), 
                                    new FileListView12.OwnerColumn<ItemType>(true, false, false, false), 
                                    new FileListView12.PathColumn<ItemType>(true, false, false, false), 
                                    new FileListView12.CopyrightSort<ItemType>(true, true, false, false), 
                                    new FileListView12.ModifiedColumn<ItemType>(true, true, false, false)});
                    }
                    // Fifteen entries gated on FileSystemSyncView.IsInitialized, as in the other
                    // builders.
                    if (FileSystemSyncView.IsInitialized)
                    {
                        columns.AddRange(
                            new AppendResult[] {
                                    new FileListView12.CheckColumn2<ItemType>(false, false, false, true), 
                                    new FileListView12.CheckColumn<ItemType>(false, false, false, true), 
                                    new FileListView12.ApertureColumn<ItemType>(true, false, false, true), 
                                    new FileListView12.ActionColumn2<ItemType>(true, true, true, false), 
                                    new FileListView12.ExifSortCriterion20<ItemType>(true, false, false, false), 
                                    new FileListView12.TagColumn<ItemType>(true, true, false, true), 
                                    new FileListView12.AccessColumn<ItemType>(false, false, true, false), 
                                    new FileListView12.CommentColumn<ItemType>(false, false, true, false), 
                                    new FileListView12.CommentColumn2<ItemType>(false, false, false, false), 
                                    new FileListView12.ChecksumColumn2<ItemType>(true, true, true, false), 
                                    new FileListView12.CardView<ItemType>(true, true, true, false), 
                                    new FileListView12.DefaultColumnSet<ItemType>(true, true, false, false), 
                                    new FileListView12.ActionColumn<ItemType>(true, true, false, false), 
                                    new FileListView12.ChecksumColumn<ItemType>(true, true, false, false), 
                                    new FileListView12.CameraOwnerSort<ItemType>(true, true, false, true)});
                    }
                    // ExifSortCriterion31 again uses the three-flag constructor.
                    if (FileSystemSyncView.IsInitialized)
                    {
                        columns.AddRange(
                            new AppendResult[] {
                                    new FileListView12.ExifSortCriterion31<ItemType>(false, false, false)});
                    }
                    // The branch is skipped entirely when this ImageNode's DisableDefaultSort is
                    // true.
                    if (!DisableDefaultSort)
                    {
                        foreach (AppendResult item in columns)
                        {
                            item.DisableDefaultSort = false;
                        }
                        if (ColumnSource != null)
                        {
                            foreach (AppendResult source in ColumnSource.Columns)
                            {
                                column = source;
                                // Entries of other types are passed over; only a GroupMarker is
                                // taken.
                                if (column is GroupMarker)
                                {
                                    columns.Add(column);
                                    break;
                                }
                            }
                        }
                    }
                    // The array for this ImageNode, with the marker (if any) as its last element.
                    Items = columns.ToArray();
			}
		}
		
		/// <summary>
		/// Column class deriving from FileListView17.AuthorColumn. Its copy method is the plain
		/// Clone override rather than a specially named one.
		/// </summary>
		public  class              OwnerColumn<ItemType> : FileListView17.AuthorColumn<ItemType>
		{
		
			/// <summary>
			/// Parameterless constructor used by Clone.
			/// </summary>
			public          OwnerColumn()
			{
			}
			
			/// <summary>
			/// Three-flag overload forwarded to AuthorColumn.
			/// </summary>
			public          OwnerColumn(bool primaryFlag, bool secondaryFlag, bool lastFlag) :
					base(primaryFlag, secondaryFlag, lastFlag)
			{
			}
			
			/// <summary>
			/// Four-flag overload; the rosters in this file always pass (true, false, false, false)
			/// to it.
			/// </summary>
			public          OwnerColumn(bool primaryFlag, bool secondaryFlag, bool tertiaryFlag, bool lastFlag) :
					base(primaryFlag, secondaryFlag, tertiaryFlag, lastFlag)
			{
			}
		
			/// <summary>
			/// A new default OwnerColumn; the flags and Items of this instance stay with this
			/// instance.
			/// </summary>
			public override AppendResult Clone()
			{
				return new FileListView12.OwnerColumn<ItemType>();
			}
		
			/// <summary>
			/// Shared build sequence with OwnerColumn left out of the second group, so ArchiveNode
			/// is followed directly by PathColumn. The fully populated result is 34 entries.
			/// </summary>
			protected      override void BuildColumns()
			{
    global::System.Collections.Generic.List<AppendResult> columns;
    AppendResult column;
    columns =
                new global::System.Collections.Generic.List<AppendResult>(
                    new AppendResult[] {
                            new FileListView12.NameColumn<ItemType>(false, false, false, false), 
                            new FileListView12.CameraModelColumn<ItemType>(true, false, false, false), 
                            new FileListView12.CameraManufacturerColumn<ItemType>(true, false, false, false), 
                            new FileListView12.ApertureSort<ItemType>(true, false, false, false), 
                            new FileListView12.GpsAltitudeRefSort<ItemType>(true, false, false, false), 
                            new FileListView12.BookmarkItem<ItemType>(true, false, false, false), 
                            new FileListView12.ExifSortCriterion4<ItemType>(true, false, false, false), 
                            new FileListView12.CopyrightColumn<ItemType>(true, false, false, false), 
                            new FileListView12.ExifSortCriterion6<ItemType>(true, false, false, false), 
                            new FileListView12.ExifSortCriterion7<ItemType>(true, false, false, false)});
                                    // Seven sibling entries, added only while FileSystemSyncView
                                    // is initialized.
                                    if (FileSystemSyncView.IsInitialized)
                    {
                        columns.AddRange(
                            new AppendResult[] {
                                    new FileListView12.SizeColumn<ItemType>(true, false, false, false), 
                                    new FileListView12.DateColumn<ItemType>(true, false, false, false), 
                                    new FileListView12.TypeColumn<ItemType>(true, false, false, false), 
                                    new FileListView12.ArchiveNode<ItemType>(true, true, false, false), 
                                    new FileListView12.PathColumn<ItemType>(true, false, false, false), 
                                    new FileListView12.CopyrightSort<ItemType>(true, true, false, false), 
                                    new FileListView12.ModifiedColumn<ItemType>(true, true, false, false)});
                    }
                    // Third group, identical in content and order to the other builders.
                    if (FileSystemSyncView.IsInitialized)
                    {
                        columns.AddRange(
                            new AppendResult[] {
                                    new FileListView12.CheckColumn2<ItemType>(false, false, false, true), 
                                    new FileListView12.CheckColumn<ItemType>(false, false, false, true), 
                                    new FileListView12.ApertureColumn<ItemType>(true, false, false, true), 
                                    new FileListView12.ActionColumn2<ItemType>(true, true, true, false), 
                                    new FileListView12.ExifSortCriterion20<ItemType>(true, false, false, false), 
                                    new FileListView12.TagColumn<ItemType>(true, true, false, true), 
                                    new FileListView12.AccessColumn<ItemType>(false, false, true, false), 
                                    new FileListView12.CommentColumn<ItemType>(false, false, true, false), 
                                    new FileListView12.CommentColumn2<ItemType>(false, false, false, false), 
                                    new FileListView12.ChecksumColumn2<ItemType>(true, true, true, false), 
                                    new FileListView12.CardView<ItemType>(true, true, true, false), 
                                    new FileListView12.DefaultColumnSet<ItemType>(true, true, false, false), 
                                    new FileListView12.ActionColumn<ItemType>(true, true, false, false), 
                                    new FileListView12.ChecksumColumn<ItemType>(true, true, false, false), 
                                    new FileListView12.CameraOwnerSort<ItemType>(true, true, false, true)});
                    }
                    // Single trailing ExifSortCriterion31.
                    if (FileSystemSyncView.IsInitialized)
                    {
                        columns.AddRange(
                            new AppendResult[] {
                                    new FileListView12.ExifSortCriterion31<ItemType>(false, false, false)});
                    }
                    // Clears DisableDefaultSort on the built entries and then looks for a marker,
                    // but only when this column's own flag is false.
                    if (!DisableDefaultSort)
                    {
                        foreach (AppendResult item in columns)
                        {
                            item.DisableDefaultSort = false;
                        }
                        if (ColumnSource != null)
                        {
                            // Scans ColumnSource.Columns from its start and appends at most one
                            // GroupMarker.
                            foreach (AppendResult source in ColumnSource.Columns)
                            {
                                column = source;
                                if (column is GroupMarker)
                                {
                                    columns.Add(column);
                                    break;
                                }
                            }
                        }
                    }
                    // Assigns the finished array to Items, replacing any earlier one.
                    Items = columns.ToArray();
			}
		}
		
		/// <summary>
		/// Column class deriving from FileListView17.AuthorSortColumn, with a plain Clone override
		/// like OwnerColumn.
		/// </summary>
		public  class              PathColumn<ItemType> : FileListView17.AuthorSortColumn<ItemType>
		{
		
			/// <summary>
			/// Parameterless constructor, used by Clone.
			/// </summary>
			public          PathColumn()
			{
			}
			
			/// <summary>
			/// Three-flag overload passed on to AuthorSortColumn.
			/// </summary>
			public          PathColumn(bool primaryFlag, bool secondaryFlag, bool lastFlag) :
					base(primaryFlag, secondaryFlag, lastFlag)
			{
			}
			
			/// <summary>
			/// Four-flag overload; the other builders call it with (true, false, false, false).
			/// </summary>
			public          PathColumn(bool primaryFlag, bool secondaryFlag, bool tertiaryFlag, bool lastFlag) :
					base(primaryFlag, secondaryFlag, tertiaryFlag, lastFlag)
			{
			}
		
			/// <summary>
			/// Returns a default-constructed PathColumn; its flags come from the base's
			/// parameterless constructor, not from this instance.
			/// </summary>
			public override AppendResult Clone()
			{
				return new FileListView12.PathColumn<ItemType>();
			}
		
			protected      override void BuildColumns()
			{
    global::System.Collections.Generic.List<AppendResult> columns;
    AppendResult column;
    columns =
                new global::System.Collections.Generic.List<AppendResult>(
                    new AppendResult[] {
                            new FileListView12.NameColumn<ItemType>(false, false, false, false), 
                            new FileListView12.CameraModelColumn<ItemType>(true, false, false, false), 
                            new FileListView12.CameraManufacturerColumn<ItemType>(true, false, false, false), 
                            new FileListView12.ApertureSort<ItemType>(true, false, false, false), 
                            new FileListView12.GpsAltitudeRefSort<ItemType>(true, false, false, false), 
                            new FileListView12.BookmarkItem<ItemType>(true, false, false, false), 
                            new FileListView12.ExifSortCriterion4<ItemType>(true, false, false, false), 
                            new FileListView12.CopyrightColumn<ItemType>(true, false, false, false), 
                            new FileListView12.ExifSortCriterion6<ItemType>(true, false, false, false), 
                            new FileListView12.ExifSortCriterion7<ItemType>(true, false, false, false)});
                                    // Seven entries behind FileSystemSyncView.IsInitialized. The
                                    // order matches the other builders apart from the omitted
                                    // PathColumn.
                                    if (FileSystemSyncView.IsInitialized)
                    {
                        columns.AddRange(
                            new AppendResult[] {
                                    new FileListView12.SizeColumn<ItemType>(true, false, false, false), 
                                    new FileListView12.DateColumn<ItemType>(true, false, false, false), 
                                    new FileListView12.TypeColumn<ItemType>(true, false, false, false), 
                                    new FileListView12.ArchiveNode<ItemType>(true, true, false, false), 
                                    new FileListView12.OwnerColumn<ItemType>(true, false, false, false), 
                                    new FileListView12.CopyrightSort<ItemType>(true, true, false, false), 
                                    new FileListView12.ModifiedColumn<ItemType>(true, true, false, false)});
                    }
                    // The fifteen-entry group, unchanged.
                    if (FileSystemSyncView.IsInitialized)
                    {
                        columns.AddRange(
                            new AppendResult[] {
                                    new FileListView12.CheckColumn2<ItemType>(false, false, false, true), 
                                    new FileListView12.CheckColumn<ItemType>(false, false, false, true), 
                                    new FileListView12.ApertureColumn<ItemType>(true, false, false, true), 
                                    new FileListView12.ActionColumn2<ItemType>(true, true, true, false), 
                                    new FileListView12.ExifSortCriterion20<ItemType>(true, false, false, false), 
                                    new FileListView12.TagColumn<ItemType>(true, true, false, true), 
                                    new FileListView12.AccessColumn<ItemType>(false, false, true, false), 
                                    new FileListView12.CommentColumn<ItemType>(false, false, true, false), 
                                    new FileListView12.CommentColumn2<ItemType>(false, false, false, false), 
                                    new FileListView12.ChecksumColumn2<ItemType>(true, true, true, false), 
                                    new FileListView12.CardView<ItemType>(true, true, true, false), 
                                    new FileListView12.DefaultColumnSet<ItemType>(true, true, false, false), 
                                    new FileListView12.ActionColumn<ItemType>(true, true, false, false), 
                                    new FileListView12.ChecksumColumn<ItemType>(true, true, false, false), 
                                    new FileListView12.CameraOwnerSort<ItemType>(true, true, false, true)});
                    }
                    if (FileSystemSyncView.IsInitialized)
                    {
                        columns.AddRange(
                            new AppendResult[] {
                                    new FileListView12.ExifSortCriterion31<ItemType>(false, false, false)});
                    }
                    // When DisableDefaultSort is false, the entries are reset and the marker step
                    // follows; otherwise the list goes to Items as built.
                    if (!DisableDefaultSort)
                    {
                        foreach (AppendResult item in columns)
                        {
                            item.DisableDefaultSort = false;
                        }
                        if (ColumnSource != null)
                        {
                            foreach (AppendResult source in ColumnSource.Columns)
                            {
                                column = source;
                                if (column is GroupMarker)
                                {
                                    // Appends the found marker after every built entry.
                                    columns.Add(column);
                                    break;
                                }
                            }
                        }
                    }
                    // Publishes the roster for this PathColumn.
                    Items = columns.ToArray();
			}
		}
		
		/// <summary>
		/// Column class deriving from FileListView17.DoubleSortColumn. Other builders construct it
		/// with its first two flags true.
		/// </summary>
		public  class              CopyrightSort<ItemType> : FileListView17.DoubleSortColumn<ItemType>
		{
		
			/// <summary>
			/// Parameterless constructor, the one Clone uses.
			/// </summary>
			public          CopyrightSort()
			{
			}
			
			/// <summary>
			/// Three-flag overload forwarded to DoubleSortColumn.
			/// </summary>
			public          CopyrightSort(bool primaryFlag, bool secondaryFlag, bool lastFlag) :
					base(primaryFlag, secondaryFlag, lastFlag)
			{
			}
			
			/// <summary>
			/// Four-flag overload; every roster in this file passes (true, true, false, false).
			/// </summary>
			public          CopyrightSort(bool primaryFlag, bool secondaryFlag, bool tertiaryFlag, bool lastFlag) :
					base(primaryFlag, secondaryFlag, tertiaryFlag, lastFlag)
			{
			}
		
			public override AppendResult Clone()
			{
				return new FileListView12.CopyrightSort<ItemType>();
			}
		
			protected      override void BuildColumns()
			{
    global::System.Collections.Generic.List<AppendResult> columns;
    AppendResult column;
    columns =
                new global::System.Collections.Generic.List<AppendResult>(
                    new AppendResult[] {
                            new FileListView12.NameColumn<ItemType>(false, false, false, false), 
                            new FileListView12.CameraModelColumn<ItemType>(true, false, false, false), 
                            new FileListView12.CameraManufacturerColumn<ItemType>(true, false, false, false), 
                            new FileListView12.ApertureSort<ItemType>(true, false, false, false), 
                            new FileListView12.GpsAltitudeRefSort<ItemType>(true, false, false, false), 
                            new FileListView12.BookmarkItem<ItemType>(true, false, false, false), 
                            new FileListView12.ExifSortCriterion4<ItemType>(true, false, false, false), 
                            new FileListView12.CopyrightColumn<ItemType>(true, false, false, false), 
                            new FileListView12.ExifSortCriterion6<ItemType>(true, false, false, false), 
                            new FileListView12.ExifSortCriterion7<ItemType>(true, false, false, false)});
                                    if (FileSystemSyncView.IsInitialized)
                    {
                        columns.AddRange(
                            new AppendResult[] {
                                    new FileListView12.SizeColumn<ItemType>(true, false, false, false), 
                                    new FileListView12.DateColumn<ItemType>(true, false, false, false), 
                                    new FileListView12.TypeColumn<ItemType>(true, false, false, false), 
                                    new FileListView12.ArchiveNode<ItemType>(true, true, false, false), 
                                    new FileListView12.OwnerColumn<ItemType>(true, false, false, false), 
                                    new FileListView12.PathColumn<ItemType>(true, false, false, false), 
                                    new FileListView12.ModifiedColumn<ItemType>(true, true, false, false)});
                    }
                    // Fifteen entries, added under the same condition as the group above.
                    if (FileSystemSyncView.IsInitialized)
                    {
                        columns.AddRange(
                            new AppendResult[] {
                                    new FileListView12.CheckColumn2<ItemType>(false, false, false, true), 
                                    new FileListView12.CheckColumn<ItemType>(false, false, false, true), 
                                    new FileListView12.ApertureColumn<ItemType>(true, false, false, true), 
                                    new FileListView12.ActionColumn2<ItemType>(true, true, true, false), 
                                    new FileListView12.ExifSortCriterion20<ItemType>(true, false, false, false), 
                                    new FileListView12.TagColumn<ItemType>(true, true, false, true), 
                                    new FileListView12.AccessColumn<ItemType>(false, false, true, false), 
                                    new FileListView12.CommentColumn<ItemType>(false, false, true, false), 
                                    new FileListView12.CommentColumn2<ItemType>(false, false, false, false), 
                                    new FileListView12.ChecksumColumn2<ItemType>(true, true, true, false), 
                                    new FileListView12.CardView<ItemType>(true, true, true, false), 
                                    new FileListView12.DefaultColumnSet<ItemType>(true, true, false, false), 
                                    new FileListView12.ActionColumn<ItemType>(true, true, false, false), 
                                    new FileListView12.ChecksumColumn<ItemType>(true, true, false, false), 
                                    new FileListView12.CameraOwnerSort<ItemType>(true, true, false, true)});
                    }
                    if (FileSystemSyncView.IsInitialized)
                    {
                        columns.AddRange(
                            new AppendResult[] {
                                    new FileListView12.ExifSortCriterion31<ItemType>(false, false, false)});
                    }
                    // With DisableDefaultSort true, the marker is never looked up and entries keep
                    // their constructor-set DisableDefaultSort.
                    if (!DisableDefaultSort)
                    {
                        foreach (AppendResult item in columns)
                        {
                            item.DisableDefaultSort = false;
                        }
                        if (ColumnSource != null)
                        {
                            foreach (AppendResult source in ColumnSource.Columns)
                            {
                                column = source;
                                // The first element of ColumnSource.Columns that is a GroupMarker
                                // ends the search.
                                if (column is GroupMarker)
                                {
                                    columns.Add(column);
                                    break;
                                }
                            }
                        }
                    }
                    Items = columns.ToArray();
			}
		}
		
		public  partial class              ModifiedColumn<ItemType> : FileListView17.ImageWidthColumn<ItemType>
		{
		
			/// <summary>
			/// Empty parameterless constructor; only the ImageWidthColumn base constructor runs.
			/// </summary>
			public          ModifiedColumn()
			{
			}
		}
	}
}

#pragma warning restore 1591
