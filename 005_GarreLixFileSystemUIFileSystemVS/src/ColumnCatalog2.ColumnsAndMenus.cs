/*
 * Builds, in a fixed order, the child SortableColumn instances that each nested generic column
 * type under ColumnCatalog2 exposes through Items. Every type passes its constructor flags
 * unchanged to a base class from FileListView17 or FileListView10, and overrides a factory method
 * that returns a new default instance of its own type. Each build method starts from a fixed group
 * of columns and adds further groups only while FeatureFlags.IsEnabled reads true. Unless the
 * owner's DisableDefaultSort is set, it then clears DisableDefaultSort on every child and appends
 * the first SummaryColumn found in ColumnSource. The fixed and flag-gated groups never include the
 * type that builds them.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
public partial class ColumnCatalog2
{
public partial class IsoColumn<ItemType> : FileListView17.AuthorColumn<ItemType>
{
/// <summary>
/// Rebuilds Items from scratch on each call and replaces it rather than merging with earlier
/// content. With the flag on, it holds 10 fixed, 7 sibling, 15 extended and 1 copyable column, so
/// 33 in all. With the flag off it holds only the 10 fixed columns. Either count can grow by at
/// most one summary column taken from ColumnSource.
/// </summary>
protected override void BuildColumns()
{
// List order is the order Items exposes, so inserting or moving an entry changes the column order.
// The first entry passes all four flags as false, while the other nine pass true first.
var columns = new System.Collections.Generic.List<SortableColumn>(new SortableColumn[] { new ColumnCatalog2.FileIdSortStep<ItemType>(false, false, false, false), new ColumnCatalog2.CameraModelSortStep<ItemType>(true, false, false, false), new ColumnCatalog2.CameraManufacturerColumn<ItemType>(true, false, false, false), new ColumnCatalog2.GpsAltitudeColumn<ItemType>(true, false, false, false), new ColumnCatalog2.AttributesColumn<ItemType>(true, false, false, false), new ColumnCatalog2.ExposureBiasColumn<ItemType>(true, false, false, false), new ColumnCatalog2.DefaultColumnSet<ItemType>(true, false, false, false), new ColumnCatalog2.FocalLengthColumn<ItemType>(true, false, false, false), new ColumnCatalog2.GpsLongitudeRefColumn<ItemType>(true, false, false, false), new ColumnCatalog2.GpsTimeStampColumn<ItemType>(true, false, false, false) });
// The same flag is read again before each later group, so each group depends on the value the flag
// has at that moment.
if (FeatureFlags.IsEnabled)
{
// Sibling group with IsoColumn left out and the rest in their usual order. ApertureColumn,
// PrintMenuItem and CloseMenuItem are the only ones here that pass true as the second argument.
columns.AddRange(new SortableColumn[] { new ColumnCatalog2.EditMenuItem<ItemType>(true, false, false, false), new ColumnCatalog2.LensColumn<ItemType>(true, false, false, false), new ColumnCatalog2.ExposureColumn<ItemType>(true, false, false, false), new ColumnCatalog2.ApertureColumn<ItemType>(true, true, false, false), new ColumnCatalog2.ExportMenuItem<ItemType>(true, false, false, false), new ColumnCatalog2.PrintMenuItem<ItemType>(true, true, false, false), new ColumnCatalog2.CloseMenuItem<ItemType>(true, true, false, false) });
}
if (FeatureFlags.IsEnabled)
{
// Fifteen columns. DateTakenColumn, FileSizeColumn, BookmarkItem, ExtendedSizeColumn and
// ArchiveColumn are the ones that pass true as the fourth argument.
columns.AddRange(new SortableColumn[] { new ColumnCatalog2.DateTakenColumn<ItemType>(false, false, false, true), new ColumnCatalog2.FileSizeColumn<ItemType>(false, false, false, true), new ColumnCatalog2.BookmarkItem<ItemType>(true, false, false, true), new ColumnCatalog2.ExtendedNameColumn<ItemType>(true, true, true, false), new ColumnCatalog2.ExtendedDateColumn<ItemType>(true, false, false, false), new ColumnCatalog2.ExtendedSizeColumn<ItemType>(true, true, false, true), new ColumnCatalog2.ExtendedTypeColumn<ItemType>(false, false, true, false), new ColumnCatalog2.ArtistColumn<ItemType>(false, false, true, false), new ColumnCatalog2.CopyrightColumn<ItemType>(false, false, false, false), new ColumnCatalog2.CompactLayout<ItemType>(true, true, true, false), new ColumnCatalog2.PreviewColumn<ItemType>(true, true, true, false), new ColumnCatalog2.ChecksumColumn<ItemType>(true, true, false, false), new ColumnCatalog2.ColumnItem<ItemType>(true, true, false, false), new ColumnCatalog2.LabelColumn<ItemType>(true, true, false, false), new ColumnCatalog2.ArchiveColumn<ItemType>(true, true, false, true) });
}
if (FeatureFlags.IsEnabled)
{
// CopyableViewColumn is the only entry built through the three-argument constructor.
columns.AddRange(new SortableColumn[] { new ColumnCatalog2.CopyableViewColumn<ItemType>(false, false, false) });
}
// The reset and summary steps run only when this owner's DisableDefaultSort is false. When it is
// true, each child keeps whatever its constructor gave it, and no summary column is appended.
if (!DisableDefaultSort)
{
foreach (var entry in columns)
{
var column = entry;
// Forces every child built above to false, overriding any value its constructor set. The summary
// column is added after this loop, so this method never touches its DisableDefaultSort.
column.DisableDefaultSort = false;
}
// A null ColumnSource skips the lookup, leaving Items with only the built columns.
if (ColumnSource != null)
{
foreach (SortableColumn sourceColumn in ColumnSource.Columns)
{
var column = sourceColumn;
// Only the first SummaryColumn is appended: break ends the scan after one match, and continue just
// moves past any other entry. If Columns holds [A, S1, S2], where S1 and S2 are SummaryColumn,
// only S1 lands at the end of Items. If it holds none, nothing is added.
if (column is SummaryColumn)
{
columns.Add(column);
break;
}
else
{
continue;
}
}
}
}
// ToArray copies the list into a new array, so later changes to the local list do not reach Items.
Items = columns.ToArray();
}
}
/// <summary>
/// Builds the same layout as IsoColumn, but on FileListView17.AuthorSortColumn, and its sibling
/// group holds IsoColumn where ExportMenuItem would stand.
/// </summary>
public class ExportMenuItem<ItemType> : FileListView17.AuthorSortColumn<ItemType>
{
/// <summary>
/// Parameterless form, used by Clone.
/// </summary>
public ExportMenuItem()
{
}
public ExportMenuItem(bool first, bool second, bool last) : base(first, second, last)
{
}
/// <summary>
/// The four-argument form is the one the build methods here call; all flags go straight to the base
/// constructor.
/// </summary>
public ExportMenuItem(bool first, bool second, bool third, bool last) : base(first, second, third, last)
{
}
/// <summary>
/// Copies nothing from this instance. The new object comes from the parameterless constructor, so
/// the flags this one was built with are not carried over.
/// </summary>
public override SortableColumn Clone()
{
return new ColumnCatalog2.ExportMenuItem<ItemType>();
}
/// <summary>
/// Same four-step assembly as IsoColumn: with the flag on, 10 + 7 + 15 + 1 = 33 columns, plus at
/// most one summary column.
/// </summary>
protected override void BuildColumns()
{
var columns = new System.Collections.Generic.List<SortableColumn>(new SortableColumn[] { new ColumnCatalog2.FileIdSortStep<ItemType>(false, false, false, false), new ColumnCatalog2.CameraModelSortStep<ItemType>(true, false, false, false), new ColumnCatalog2.CameraManufacturerColumn<ItemType>(true, false, false, false), new ColumnCatalog2.GpsAltitudeColumn<ItemType>(true, false, false, false), new ColumnCatalog2.AttributesColumn<ItemType>(true, false, false, false), new ColumnCatalog2.ExposureBiasColumn<ItemType>(true, false, false, false), new ColumnCatalog2.DefaultColumnSet<ItemType>(true, false, false, false), new ColumnCatalog2.FocalLengthColumn<ItemType>(true, false, false, false), new ColumnCatalog2.GpsLongitudeRefColumn<ItemType>(true, false, false, false), new ColumnCatalog2.GpsTimeStampColumn<ItemType>(true, false, false, false) });
if (FeatureFlags.IsEnabled)
{
// Sibling group without ExportMenuItem. IsoColumn takes the fifth slot, so the remaining members
// keep their relative order.
columns.AddRange(new SortableColumn[] { new ColumnCatalog2.EditMenuItem<ItemType>(true, false, false, false), new ColumnCatalog2.LensColumn<ItemType>(true, false, false, false), new ColumnCatalog2.ExposureColumn<ItemType>(true, false, false, false), new ColumnCatalog2.ApertureColumn<ItemType>(true, true, false, false), new ColumnCatalog2.IsoColumn<ItemType>(true, false, false, false), new ColumnCatalog2.PrintMenuItem<ItemType>(true, true, false, false), new ColumnCatalog2.CloseMenuItem<ItemType>(true, true, false, false) });
}
if (FeatureFlags.IsEnabled)
{
columns.AddRange(new SortableColumn[] { new ColumnCatalog2.DateTakenColumn<ItemType>(false, false, false, true), new ColumnCatalog2.FileSizeColumn<ItemType>(false, false, false, true), new ColumnCatalog2.BookmarkItem<ItemType>(true, false, false, true), new ColumnCatalog2.ExtendedNameColumn<ItemType>(true, true, true, false), new ColumnCatalog2.ExtendedDateColumn<ItemType>(true, false, false, false), new ColumnCatalog2.ExtendedSizeColumn<ItemType>(true, true, false, true), new ColumnCatalog2.ExtendedTypeColumn<ItemType>(false, false, true, false), new ColumnCatalog2.ArtistColumn<ItemType>(false, false, true, false), new ColumnCatalog2.CopyrightColumn<ItemType>(false, false, false, false), new ColumnCatalog2.CompactLayout<ItemType>(true, true, true, false), new ColumnCatalog2.PreviewColumn<ItemType>(true, true, true, false), new ColumnCatalog2.ChecksumColumn<ItemType>(true, true, false, false), new ColumnCatalog2.ColumnItem<ItemType>(true, true, false, false), new ColumnCatalog2.LabelColumn<ItemType>(true, true, false, false), new ColumnCatalog2.ArchiveColumn<ItemType>(true, true, false, true) });
}
if (FeatureFlags.IsEnabled)
{
columns.AddRange(new SortableColumn[] { new ColumnCatalog2.CopyableViewColumn<ItemType>(false, false, false) });
}
if (!DisableDefaultSort)
{
foreach (var entry in columns)
{
var column = entry;
// Children are reset before the summary column is appended, so the appended column is not
// affected.
column.DisableDefaultSort = false;
}
if (ColumnSource != null)
{
foreach (SortableColumn sourceColumn in ColumnSource.Columns)
{
var column = sourceColumn;
// The scan stops at the first SummaryColumn; any later ones in ColumnSource are ignored.
if (column is SummaryColumn)
{
columns.Add(column);
break;
}
else
{
continue;
}
}
}
}
// Items always gets a fresh array, even when only the ten fixed columns were added.
Items = columns.ToArray();
}
}
/// <summary>
/// Same layout again, built on FileListView17.DoubleSortColumn, with PrintMenuItem left out of its
/// own sibling group.
/// </summary>
public class PrintMenuItem<ItemType> : FileListView17.DoubleSortColumn<ItemType>
{
public PrintMenuItem()
{
}
public PrintMenuItem(bool first, bool second, bool last) : base(first, second, last)
{
}
public PrintMenuItem(bool first, bool second, bool third, bool last) : base(first, second, third, last)
{
}
/// <summary>
/// Returns a bare PrintMenuItem from the parameterless constructor; constructor flags are not
/// copied.
/// </summary>
public override SortableColumn Clone()
{
return new ColumnCatalog2.PrintMenuItem<ItemType>();
}
/// <summary>
/// Builds 33 columns with the flag on and 10 with it off, plus at most one summary column from
/// ColumnSource.
/// </summary>
protected override void BuildColumns()
{
var columns = new System.Collections.Generic.List<SortableColumn>(new SortableColumn[] { new ColumnCatalog2.FileIdSortStep<ItemType>(false, false, false, false), new ColumnCatalog2.CameraModelSortStep<ItemType>(true, false, false, false), new ColumnCatalog2.CameraManufacturerColumn<ItemType>(true, false, false, false), new ColumnCatalog2.GpsAltitudeColumn<ItemType>(true, false, false, false), new ColumnCatalog2.AttributesColumn<ItemType>(true, false, false, false), new ColumnCatalog2.ExposureBiasColumn<ItemType>(true, false, false, false), new ColumnCatalog2.DefaultColumnSet<ItemType>(true, false, false, false), new ColumnCatalog2.FocalLengthColumn<ItemType>(true, false, false, false), new ColumnCatalog2.GpsLongitudeRefColumn<ItemType>(true, false, false, false), new ColumnCatalog2.GpsTimeStampColumn<ItemType>(true, false, false, false) });
if (FeatureFlags.IsEnabled)
{
// ExportMenuItem moves into the sixth slot, and CloseMenuItem stays last.
columns.AddRange(new SortableColumn[] { new ColumnCatalog2.EditMenuItem<ItemType>(true, false, false, false), new ColumnCatalog2.LensColumn<ItemType>(true, false, false, false), new ColumnCatalog2.ExposureColumn<ItemType>(true, false, false, false), new ColumnCatalog2.ApertureColumn<ItemType>(true, true, false, false), new ColumnCatalog2.IsoColumn<ItemType>(true, false, false, false), new ColumnCatalog2.ExportMenuItem<ItemType>(true, false, false, false), new ColumnCatalog2.CloseMenuItem<ItemType>(true, true, false, false) });
}
if (FeatureFlags.IsEnabled)
{
columns.AddRange(new SortableColumn[] { new ColumnCatalog2.DateTakenColumn<ItemType>(false, false, false, true), new ColumnCatalog2.FileSizeColumn<ItemType>(false, false, false, true), new ColumnCatalog2.BookmarkItem<ItemType>(true, false, false, true), new ColumnCatalog2.ExtendedNameColumn<ItemType>(true, true, true, false), new ColumnCatalog2.ExtendedDateColumn<ItemType>(true, false, false, false), new ColumnCatalog2.ExtendedSizeColumn<ItemType>(true, true, false, true), new ColumnCatalog2.ExtendedTypeColumn<ItemType>(false, false, true, false), new ColumnCatalog2.ArtistColumn<ItemType>(false, false, true, false), new ColumnCatalog2.CopyrightColumn<ItemType>(false, false, false, false), new ColumnCatalog2.CompactLayout<ItemType>(true, true, true, false), new ColumnCatalog2.PreviewColumn<ItemType>(true, true, true, false), new ColumnCatalog2.ChecksumColumn<ItemType>(true, true, false, false), new ColumnCatalog2.ColumnItem<ItemType>(true, true, false, false), new ColumnCatalog2.LabelColumn<ItemType>(true, true, false, false), new ColumnCatalog2.ArchiveColumn<ItemType>(true, true, false, true) });
}
if (FeatureFlags.IsEnabled)
{
columns.AddRange(new SortableColumn[] { new ColumnCatalog2.CopyableViewColumn<ItemType>(false, false, false) });
}
if (!DisableDefaultSort)
{
foreach (var entry in columns)
{
var column = entry;
// Runs only under the outer check, so a true DisableDefaultSort on the owner leaves children as
// constructed.
column.DisableDefaultSort = false;
}
if (ColumnSource != null)
{
foreach (SortableColumn sourceColumn in ColumnSource.Columns)
{
var column = sourceColumn;
// A match is appended at the end, after CopyableViewColumn when the flag is on.
if (column is SummaryColumn)
{
columns.Add(column);
break;
}
else
{
continue;
}
}
}
}
// This replaces any Items array from an earlier build.
Items = columns.ToArray();
}
}
/// <summary>
/// Same layout, built on FileListView17.ImageWidthColumn, with CloseMenuItem left out of its
/// sibling group.
/// </summary>
public class CloseMenuItem<ItemType> : FileListView17.ImageWidthColumn<ItemType>
{
public CloseMenuItem()
{
}
public CloseMenuItem(bool first, bool second, bool last) : base(first, second, last)
{
}
public CloseMenuItem(bool first, bool second, bool third, bool last) : base(first, second, third, last)
{
}
/// <summary>
/// Returns a new default CloseMenuItem and copies nothing from this instance.
/// </summary>
public override SortableColumn Clone()
{
return new ColumnCatalog2.CloseMenuItem<ItemType>();
}
/// <summary>
/// Same assembly as the other menu and column types above: 33 columns with the flag on, 10 with it
/// off, and at most one summary column.
/// </summary>
protected override void BuildColumns()
{
var columns = new System.Collections.Generic.List<SortableColumn>(new SortableColumn[] { new ColumnCatalog2.FileIdSortStep<ItemType>(false, false, false, false), new ColumnCatalog2.CameraModelSortStep<ItemType>(true, false, false, false), new ColumnCatalog2.CameraManufacturerColumn<ItemType>(true, false, false, false), new ColumnCatalog2.GpsAltitudeColumn<ItemType>(true, false, false, false), new ColumnCatalog2.AttributesColumn<ItemType>(true, false, false, false), new ColumnCatalog2.ExposureBiasColumn<ItemType>(true, false, false, false), new ColumnCatalog2.DefaultColumnSet<ItemType>(true, false, false, false), new ColumnCatalog2.FocalLengthColumn<ItemType>(true, false, false, false), new ColumnCatalog2.GpsLongitudeRefColumn<ItemType>(true, false, false, false), new ColumnCatalog2.GpsTimeStampColumn<ItemType>(true, false, false, false) });
if (FeatureFlags.IsEnabled)
{
// With CloseMenuItem left out, PrintMenuItem becomes the last sibling in this group.
columns.AddRange(new SortableColumn[] { new ColumnCatalog2.EditMenuItem<ItemType>(true, false, false, false), new ColumnCatalog2.LensColumn<ItemType>(true, false, false, false), new ColumnCatalog2.ExposureColumn<ItemType>(true, false, false, false), new ColumnCatalog2.ApertureColumn<ItemType>(true, true, false, false), new ColumnCatalog2.IsoColumn<ItemType>(true, false, false, false), new ColumnCatalog2.ExportMenuItem<ItemType>(true, false, false, false), new ColumnCatalog2.PrintMenuItem<ItemType>(true, true, false, false) });
}
if (FeatureFlags.IsEnabled)
{
columns.AddRange(new SortableColumn[] { new ColumnCatalog2.DateTakenColumn<ItemType>(false, false, false, true), new ColumnCatalog2.FileSizeColumn<ItemType>(false, false, false, true), new ColumnCatalog2.BookmarkItem<ItemType>(true, false, false, true), new ColumnCatalog2.ExtendedNameColumn<ItemType>(true, true, true, false), new ColumnCatalog2.ExtendedDateColumn<ItemType>(true, false, false, false), new ColumnCatalog2.ExtendedSizeColumn<ItemType>(true, true, false, true), new ColumnCatalog2.ExtendedTypeColumn<ItemType>(false, false, true, false), new ColumnCatalog2.ArtistColumn<ItemType>(false, false, true, false), new ColumnCatalog2.CopyrightColumn<ItemType>(false, false, false, false), new ColumnCatalog2.CompactLayout<ItemType>(true, true, true, false), new ColumnCatalog2.PreviewColumn<ItemType>(true, true, true, false), new ColumnCatalog2.ChecksumColumn<ItemType>(true, true, false, false), new ColumnCatalog2.ColumnItem<ItemType>(true, true, false, false), new ColumnCatalog2.LabelColumn<ItemType>(true, true, false, false), new ColumnCatalog2.ArchiveColumn<ItemType>(true, true, false, true) });
}
if (FeatureFlags.IsEnabled)
{
columns.AddRange(new SortableColumn[] { new ColumnCatalog2.CopyableViewColumn<ItemType>(false, false, false) });
}
if (!DisableDefaultSort)
{
foreach (var entry in columns)
{
var column = entry;
// Resets every child collected so far, including all flag-gated groups.
column.DisableDefaultSort = false;
}
if (ColumnSource != null)
{
foreach (SortableColumn sourceColumn in ColumnSource.Columns)
{
var column = sourceColumn;
// Non-summary entries are skipped; only the first summary entry ends the loop.
if (column is SummaryColumn)
{
columns.Add(column);
break;
}
else
{
continue;
}
}
}
}
// The final array reflects the flag values read during this call.
Items = columns.ToArray();
}
}
/// <summary>
/// Built on FileListView10.DateSort, with CreateEmpty and BuildItems as its factory and build
/// overrides. Its fixed group differs from the types above: FileIdSortStep followed by the eight
/// menu and exposure siblings.
/// </summary>
public class DateTakenColumn<ItemType> : FileListView10.DateSort<ItemType>
{
public DateTakenColumn()
{
}
public DateTakenColumn(bool first, bool second, bool last) : base(first, second, last)
{
}
public DateTakenColumn(bool first, bool second, bool third, bool last) : base(first, second, third, last)
{
}
/// <summary>
/// Returns a new default DateTakenColumn and copies nothing from this instance.
/// </summary>
public override SortableColumn CreateEmpty()
{
return new ColumnCatalog2.DateTakenColumn<ItemType>();
}
/// <summary>
/// With the flag on, it builds 9 fixed, 14 extended and 1 copyable column, so 24. With it off, only
/// the 9 fixed columns. Either way, at most one summary column is added. None of the camera-model
/// or GPS columns used by the types above appear here.
/// </summary>
protected override void BuildItems()
{
// IsoColumn through CloseMenuItem all sit in the fixed group here, so they do not depend on the
// flag.
var columns = new System.Collections.Generic.List<SortableColumn>(new SortableColumn[] { new ColumnCatalog2.FileIdSortStep<ItemType>(false, false, false, false), new ColumnCatalog2.EditMenuItem<ItemType>(true, false, false, false), new ColumnCatalog2.LensColumn<ItemType>(true, false, false, false), new ColumnCatalog2.ExposureColumn<ItemType>(true, false, false, false), new ColumnCatalog2.ApertureColumn<ItemType>(true, true, false, false), new ColumnCatalog2.IsoColumn<ItemType>(true, false, false, false), new ColumnCatalog2.ExportMenuItem<ItemType>(true, false, false, false), new ColumnCatalog2.PrintMenuItem<ItemType>(true, true, false, false), new ColumnCatalog2.CloseMenuItem<ItemType>(true, true, false, false) });
if (FeatureFlags.IsEnabled)
{
// Extended group with DateTakenColumn left out, so it starts at FileSizeColumn.
columns.AddRange(new SortableColumn[] { new ColumnCatalog2.FileSizeColumn<ItemType>(false, false, false, true), new ColumnCatalog2.BookmarkItem<ItemType>(true, false, false, true), new ColumnCatalog2.ExtendedNameColumn<ItemType>(true, true, true, false), new ColumnCatalog2.ExtendedDateColumn<ItemType>(true, false, false, false), new ColumnCatalog2.ExtendedSizeColumn<ItemType>(true, true, false, true), new ColumnCatalog2.ExtendedTypeColumn<ItemType>(false, false, true, false), new ColumnCatalog2.ArtistColumn<ItemType>(false, false, true, false), new ColumnCatalog2.CopyrightColumn<ItemType>(false, false, false, false), new ColumnCatalog2.CompactLayout<ItemType>(true, true, true, false), new ColumnCatalog2.PreviewColumn<ItemType>(true, true, true, false), new ColumnCatalog2.ChecksumColumn<ItemType>(true, true, false, false), new ColumnCatalog2.ColumnItem<ItemType>(true, true, false, false), new ColumnCatalog2.LabelColumn<ItemType>(true, true, false, false), new ColumnCatalog2.ArchiveColumn<ItemType>(true, true, false, true) });
}
if (FeatureFlags.IsEnabled)
{
columns.AddRange(new SortableColumn[] { new ColumnCatalog2.CopyableViewColumn<ItemType>(false, false, false) });
}
if (!DisableDefaultSort)
{
foreach (var entry in columns)
{
var column = entry;
// Same reset as in the other build methods: every child built in this call is set to false.
column.DisableDefaultSort = false;
}
if (ColumnSource != null)
{
foreach (SortableColumn sourceColumn in ColumnSource.Columns)
{
var column = sourceColumn;
// Appends at most one summary column, the first one found.
if (column is SummaryColumn)
{
columns.Add(column);
break;
}
else
{
continue;
}
}
}
}
// Items is replaced, not extended.
Items = columns.ToArray();
}
}
/// <summary>
/// Built on FileListView10.HiddenFilter, with CreateInstance and BuildItems, and the same 9-column
/// fixed group as DateTakenColumn.
/// </summary>
public class FileSizeColumn<ItemType> : FileListView10.HiddenFilter<ItemType>
{
public FileSizeColumn()
{
}
public FileSizeColumn(bool first, bool second, bool last) : base(first, second, last)
{
}
public FileSizeColumn(bool first, bool second, bool third, bool last) : base(first, second, third, last)
{
}
/// <summary>
/// Uses the parameterless constructor, so flags given to this instance are not passed on.
/// </summary>
public override SortableColumn CreateInstance()
{
return new ColumnCatalog2.FileSizeColumn<ItemType>();
}
/// <summary>
/// 24 columns with the flag on and 9 with it off, plus at most one summary column.
/// </summary>
protected override void BuildItems()
{
var columns = new System.Collections.Generic.List<SortableColumn>(new SortableColumn[] { new ColumnCatalog2.FileIdSortStep<ItemType>(false, false, false, false), new ColumnCatalog2.EditMenuItem<ItemType>(true, false, false, false), new ColumnCatalog2.LensColumn<ItemType>(true, false, false, false), new ColumnCatalog2.ExposureColumn<ItemType>(true, false, false, false), new ColumnCatalog2.ApertureColumn<ItemType>(true, true, false, false), new ColumnCatalog2.IsoColumn<ItemType>(true, false, false, false), new ColumnCatalog2.ExportMenuItem<ItemType>(true, false, false, false), new ColumnCatalog2.PrintMenuItem<ItemType>(true, true, false, false), new ColumnCatalog2.CloseMenuItem<ItemType>(true, true, false, false) });
if (FeatureFlags.IsEnabled)
{
// Extended group without FileSizeColumn. DateTakenColumn keeps first place, and the other entries
// follow in the shared order.
columns.AddRange(new SortableColumn[] { new ColumnCatalog2.DateTakenColumn<ItemType>(false, false, false, true), new ColumnCatalog2.BookmarkItem<ItemType>(true, false, false, true), new ColumnCatalog2.ExtendedNameColumn<ItemType>(true, true, true, false), new ColumnCatalog2.ExtendedDateColumn<ItemType>(true, false, false, false), new ColumnCatalog2.ExtendedSizeColumn<ItemType>(true, true, false, true), new ColumnCatalog2.ExtendedTypeColumn<ItemType>(false, false, true, false), new ColumnCatalog2.ArtistColumn<ItemType>(false, false, true, false), new ColumnCatalog2.CopyrightColumn<ItemType>(false, false, false, false), new ColumnCatalog2.CompactLayout<ItemType>(true, true, true, false), new ColumnCatalog2.PreviewColumn<ItemType>(true, true, true, false), new ColumnCatalog2.ChecksumColumn<ItemType>(true, true, false, false), new ColumnCatalog2.ColumnItem<ItemType>(true, true, false, false), new ColumnCatalog2.LabelColumn<ItemType>(true, true, false, false), new ColumnCatalog2.ArchiveColumn<ItemType>(true, true, false, true) });
}
if (FeatureFlags.IsEnabled)
{
columns.AddRange(new SortableColumn[] { new ColumnCatalog2.CopyableViewColumn<ItemType>(false, false, false) });
}
if (!DisableDefaultSort)
{
foreach (var entry in columns)
{
var column = entry;
// Overrides constructor-set values on every child in the list.
column.DisableDefaultSort = false;
}
if (ColumnSource != null)
{
foreach (SortableColumn sourceColumn in ColumnSource.Columns)
{
var column = sourceColumn;
// The first SummaryColumn wins, and a missing one leaves the list unchanged.
if (column is SummaryColumn)
{
columns.Add(column);
break;
}
else
{
continue;
}
}
}
}
// Fresh array on each call.
Items = columns.ToArray();
}
}
/// <summary>
/// Built on FileListView10.FolderFilter, with the same fixed group and build steps as
/// DateTakenColumn.
/// </summary>
public class BookmarkItem<ItemType> : FileListView10.FolderFilter<ItemType>
{
public BookmarkItem()
{
}
public BookmarkItem(bool first, bool second, bool last) : base(first, second, last)
{
}
public BookmarkItem(bool first, bool second, bool third, bool last) : base(first, second, third, last)
{
}
/// <summary>
/// Returns a new default BookmarkItem and copies nothing from this instance.
/// </summary>
public override SortableColumn CreateInstance()
{
return new ColumnCatalog2.BookmarkItem<ItemType>();
}
/// <summary>
/// 24 columns with the flag on and 9 with it off, plus at most one summary column.
/// </summary>
protected override void BuildItems()
{
var columns = new System.Collections.Generic.List<SortableColumn>(new SortableColumn[] { new ColumnCatalog2.FileIdSortStep<ItemType>(false, false, false, false), new ColumnCatalog2.EditMenuItem<ItemType>(true, false, false, false), new ColumnCatalog2.LensColumn<ItemType>(true, false, false, false), new ColumnCatalog2.ExposureColumn<ItemType>(true, false, false, false), new ColumnCatalog2.ApertureColumn<ItemType>(true, true, false, false), new ColumnCatalog2.IsoColumn<ItemType>(true, false, false, false), new ColumnCatalog2.ExportMenuItem<ItemType>(true, false, false, false), new ColumnCatalog2.PrintMenuItem<ItemType>(true, true, false, false), new ColumnCatalog2.CloseMenuItem<ItemType>(true, true, false, false) });
if (FeatureFlags.IsEnabled)
{
// Extended group without BookmarkItem. FileSizeColumn is followed directly by ExtendedNameColumn.
columns.AddRange(new SortableColumn[] { new ColumnCatalog2.DateTakenColumn<ItemType>(false, false, false, true), new ColumnCatalog2.FileSizeColumn<ItemType>(false, false, false, true), new ColumnCatalog2.ExtendedNameColumn<ItemType>(true, true, true, false), new ColumnCatalog2.ExtendedDateColumn<ItemType>(true, false, false, false), new ColumnCatalog2.ExtendedSizeColumn<ItemType>(true, true, false, true), new ColumnCatalog2.ExtendedTypeColumn<ItemType>(false, false, true, false), new ColumnCatalog2.ArtistColumn<ItemType>(false, false, true, false), new ColumnCatalog2.CopyrightColumn<ItemType>(false, false, false, false), new ColumnCatalog2.CompactLayout<ItemType>(true, true, true, false), new ColumnCatalog2.PreviewColumn<ItemType>(true, true, true, false), new ColumnCatalog2.ChecksumColumn<ItemType>(true, true, false, false), new ColumnCatalog2.ColumnItem<ItemType>(true, true, false, false), new ColumnCatalog2.LabelColumn<ItemType>(true, true, false, false), new ColumnCatalog2.ArchiveColumn<ItemType>(true, true, false, true) });
}
if (FeatureFlags.IsEnabled)
{
columns.AddRange(new SortableColumn[] { new ColumnCatalog2.CopyableViewColumn<ItemType>(false, false, false) });
}
if (!DisableDefaultSort)
{
foreach (var entry in columns)
{
var column = entry;
// Resets children only because the owner's DisableDefaultSort was false.
column.DisableDefaultSort = false;
}
if (ColumnSource != null)
{
foreach (SortableColumn sourceColumn in ColumnSource.Columns)
{
var column = sourceColumn;
// Stops after the first SummaryColumn.
if (column is SummaryColumn)
{
columns.Add(column);
break;
}
else
{
continue;
}
}
}
}
// Replaces Items with the newly built array.
Items = columns.ToArray();
}
}
/// <summary>
/// Built on FileListView10.ExtensionSort, with the same fixed group and build steps as the other
/// BuildItems types.
/// </summary>
public class ExtendedNameColumn<ItemType> : FileListView10.ExtensionSort<ItemType>
{
public ExtendedNameColumn()
{
}
public ExtendedNameColumn(bool first, bool second, bool last) : base(first, second, last)
{
}
public ExtendedNameColumn(bool first, bool second, bool third, bool last) : base(first, second, third, last)
{
}
/// <summary>
/// Returns a new default ExtendedNameColumn without copying this instance's flags.
/// </summary>
public override SortableColumn CreateInstance()
{
return new ColumnCatalog2.ExtendedNameColumn<ItemType>();
}
/// <summary>
/// 24 columns with the flag on and 9 with it off, plus at most one summary column.
/// </summary>
protected override void BuildItems()
{
var columns = new System.Collections.Generic.List<SortableColumn>(new SortableColumn[] { new ColumnCatalog2.FileIdSortStep<ItemType>(false, false, false, false), new ColumnCatalog2.EditMenuItem<ItemType>(true, false, false, false), new ColumnCatalog2.LensColumn<ItemType>(true, false, false, false), new ColumnCatalog2.ExposureColumn<ItemType>(true, false, false, false), new ColumnCatalog2.ApertureColumn<ItemType>(true, true, false, false), new ColumnCatalog2.IsoColumn<ItemType>(true, false, false, false), new ColumnCatalog2.ExportMenuItem<ItemType>(true, false, false, false), new ColumnCatalog2.PrintMenuItem<ItemType>(true, true, false, false), new ColumnCatalog2.CloseMenuItem<ItemType>(true, true, false, false) });
if (FeatureFlags.IsEnabled)
{
// Extended group without ExtendedNameColumn. BookmarkItem is followed directly by
// ExtendedDateColumn.
columns.AddRange(new SortableColumn[] { new ColumnCatalog2.DateTakenColumn<ItemType>(false, false, false, true), new ColumnCatalog2.FileSizeColumn<ItemType>(false, false, false, true), new ColumnCatalog2.BookmarkItem<ItemType>(true, false, false, true), new ColumnCatalog2.ExtendedDateColumn<ItemType>(true, false, false, false), new ColumnCatalog2.ExtendedSizeColumn<ItemType>(true, true, false, true), new ColumnCatalog2.ExtendedTypeColumn<ItemType>(false, false, true, false), new ColumnCatalog2.ArtistColumn<ItemType>(false, false, true, false), new ColumnCatalog2.CopyrightColumn<ItemType>(false, false, false, false), new ColumnCatalog2.CompactLayout<ItemType>(true, true, true, false), new ColumnCatalog2.PreviewColumn<ItemType>(true, true, true, false), new ColumnCatalog2.ChecksumColumn<ItemType>(true, true, false, false), new ColumnCatalog2.ColumnItem<ItemType>(true, true, false, false), new ColumnCatalog2.LabelColumn<ItemType>(true, true, false, false), new ColumnCatalog2.ArchiveColumn<ItemType>(true, true, false, true) });
}
if (FeatureFlags.IsEnabled)
{
columns.AddRange(new SortableColumn[] { new ColumnCatalog2.CopyableViewColumn<ItemType>(false, false, false) });
}
if (!DisableDefaultSort)
{
foreach (var entry in columns)
{
var column = entry;
// The same reset as the other build methods; the summary column added below is not included.
column.DisableDefaultSort = false;
}
if (ColumnSource != null)
{
foreach (SortableColumn sourceColumn in ColumnSource.Columns)
{
var column = sourceColumn;
// Only the first SummaryColumn is appended, and it goes at the end.
if (column is SummaryColumn)
{
columns.Add(column);
break;
}
else
{
continue;
}
}
}
}
// Items ends as a new array; earlier contents are dropped.
Items = columns.ToArray();
}
}
public partial class ToolbarItemEmpty<ItemType> : FileListView10.SortChain<ItemType>
{
/// <summary>
/// Empty body, so construction is left entirely to the parameterless constructor of
/// FileListView10.SortChain.
/// </summary>
public ToolbarItemEmpty()
{
}
}
}
}
