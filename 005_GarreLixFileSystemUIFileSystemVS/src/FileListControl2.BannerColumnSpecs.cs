/*
 * Builds, for each column type, the list of sibling column definitions it exposes as its Items.
 * BannerEntry and ColumnSpec02 to ColumnSpec08 each assemble the same roster in the same order:
 * first BannerEntry, then the spec columns 02 to 09 minus the type itself, then a fixed group of
 * fifteen entries, and last ColumnSpec20. The roster is assembled only while
 * FileSystemSyncView.IsInitialized holds. Each builder then passes its own DisableDefaultSort
 * state down to the new children and may append the first GroupMarker found in
 * ColumnSource.Columns. ColumnSpec09 here only supplies constructors and Clone.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
public partial class FileListControl2 : DependencyObject, IPagedDocument {

    public partial class BannerEntry<ItemType> : AppendResult {
        /// <summary>
        /// Fills Items with fresh sibling definitions. BannerEntry lists no instance of itself, so
        /// the roster starts at ColumnSpec02. When IsInitialized holds, the roster has 8 + 15 + 1 =
        /// 24 entries, or 25 if a GroupMarker is appended. When it does not hold, Items is an empty
        /// array, or a single GroupMarker.
        /// </summary>
        protected override void BuildItems() {
        // Starts from an empty list so that every later group is optional and the final array can
        // be empty.
        List<AppendResult> defns = new List<AppendResult>(new AppendResult[0]);
        // The eight spec columns take the four-flag constructor. ColumnSpec04 and ColumnSpec05
        // pass false as the last flag, while the other six pass true.
        if (FileSystemSyncView.IsInitialized) {
        defns.AddRange(new AppendResult[] {new ColumnSpec02 <ItemType> (true, false, false, true),
        new ColumnSpec03 <ItemType> (true, false, false, true),
        new ColumnSpec04 <ItemType> (true, false, false, false),
        new ColumnSpec05 <ItemType> (true, false, false, false),
        new ColumnSpec06 <ItemType> (true, false, false, true),
        new ColumnSpec07 <ItemType> (true, false, false, true),
        new ColumnSpec08 <ItemType> (true, false, false, true),
        new ColumnSpec09 <ItemType> (true, false, false, true)});
        }
        // IsInitialized is read again here rather than once for all blocks, so each group is added
        // on its own read of the flag. The group order fixes the column order in Items.
        if (FileSystemSyncView.IsInitialized) {
        defns.AddRange(new AppendResult[] {new ButtonEntry <ItemType> (false, false, false, true),
        new AuthorColumn <ItemType> (false, false, false, true),
        new ColumnSpec12 <ItemType> (true, false, false, true),
        new CheckEntry <ItemType> (true, true, true, false),
        new ColumnSpec14 <ItemType> (true, false, false, false),
        new ColumnSpec15 <ItemType> (true, true, false, true),
        new CompactColumnSet <ItemType> (false, false, true, false),
        new DetailColumnSet <ItemType> (false, false, true, false),
        new ExtendedColumnSet <ItemType> (false, false, false, false),
        new CountColumn <ItemType> (true, true, true, false),
        new ActionEntry <ItemType> (true, true, true, false),
        new ArchiveColumnSet <ItemType> (true, true, false, false),
        new ColumnSpec17 <ItemType> (true, true, false, false),
        new ColumnSpec18 <ItemType> (true, true, false, false),
        new ColumnSpec19 <ItemType> (true, true, false, true)});
        }
        // ColumnSpec20 is built with the three-flag overload, unlike every other entry in the
        // roster.
        if (FileSystemSyncView.IsInitialized) {
        defns.AddRange(new AppendResult[] {new ColumnSpec20 <ItemType> (false, false, false)});
        }
        // The braces nest the ColumnSource check inside this block. If DisableDefaultSort is true,
        // the children keep the sort setting from their constructors and no GroupMarker is
        // appended.
        if (!DisableDefaultSort) { foreach (var defn in defns) { defn.DisableDefaultSort = false; }
        // With no ColumnSource, the roster is left exactly as the three blocks built it.
        if (ColumnSource != null) {

        // Only the first GroupMarker is taken, because of the break. A source with none adds
        // nothing, and later markers are ignored.
        foreach(var defn in ColumnSource.Columns) { if (defn is GroupMarker) { defns.Add(defn); break; }

        }
        }
        }
        // ToArray copies the list, so Items is a fixed snapshot that does not change with defns
        // afterwards.
        Items = defns.ToArray();
        }
        }

/// <summary>
/// A spec column that exposes the shared roster through BuildChildren. Its own type is left out of
/// the spec group, so it never lists itself.
/// </summary>
public class ColumnSpec02<ItemType> : FileQueryView.AppTitleColumn<ItemType>
{
/// <summary>
/// The parameterless form is the one used by CreateInstance.
/// </summary>
public ColumnSpec02() { }
/// <summary>
/// The three-flag overload passes flag1, flag2 and flag4 through and has no flag3, matching the
/// base overload of the same shape.
/// </summary>
public ColumnSpec02(bool flag1, bool flag2, bool flag4) : base(flag1, flag2, flag4) { }
/// <summary>
/// Passes all four flags to the base in the order received. Callers in this document supply them
/// positionally as literals.
/// </summary>
public ColumnSpec02(bool flag1, bool flag2, bool flag3, bool flag4) : base(flag1, flag2, flag3, flag4) { }
/// <summary>
/// Returns a new instance made with the parameterless constructor. The flags of this instance are
/// not carried over to the copy.
/// </summary>
public override AppendResult CreateInstance() { return new ColumnSpec02<ItemType>(); }
/// <summary>
/// Produces 24 children when IsInitialized holds: BannerEntry, seven specs, fifteen entries and
/// ColumnSpec20. A GroupMarker makes 25. Otherwise only BannerEntry remains, or BannerEntry plus a
/// GroupMarker.
/// </summary>
protected override void BuildChildren() {
List<AppendResult> defns;

// BannerEntry always comes first and does not depend on IsInitialized. It is built with all flags
// false.
var bannerOnly = new List<AppendResult>(new AppendResult[] {new BannerEntry <ItemType> (false, false, false, false)});
defns = bannerOnly;
if (FileSystemSyncView.IsInitialized)
{
        // Lists ColumnSpec03 to ColumnSpec09 and leaves out ColumnSpec02, its own type.
        var specGroup = new List <AppendResult>(new AppendResult[] {
        new ColumnSpec03 <ItemType> (true, false, false, true),
        new ColumnSpec04 <ItemType> (true, false, false, false),
        new ColumnSpec05 <ItemType> (true, false, false, false),
        new ColumnSpec06 <ItemType> (true, false, false, true),
        new ColumnSpec07 <ItemType> (true, false, false, true),
        new ColumnSpec08 <ItemType> (true, false, false, true),
        new ColumnSpec09 <ItemType> (true, false, false, true)});
        // Concat followed by ToList makes a new list instead of changing bannerOnly. Each stage
        // rebinds defns to the longer result.
        var withSpecs = defns.Concat(specGroup).ToList();
defns = withSpecs;
}
if (FileSystemSyncView.IsInitialized)
{
        // Holds the same fifteen entries, in the same order and with the same flags, as in
        // BannerEntry, so column positions after the specs match across all builders.
        var entryGroup = new List <AppendResult>(new AppendResult[] {new ButtonEntry <ItemType> (false, false, false, true),
        new AuthorColumn <ItemType> (false, false, false, true),
        new ColumnSpec12 <ItemType> (true, false, false, true),
        new CheckEntry <ItemType> (true, true, true, false),
        new ColumnSpec14 <ItemType> (true, false, false, false),
        new ColumnSpec15 <ItemType> (true, true, false, true),
        new CompactColumnSet <ItemType> (false, false, true, false),
        new DetailColumnSet <ItemType> (false, false, true, false),
        new ExtendedColumnSet <ItemType> (false, false, false, false),
        new CountColumn <ItemType> (true, true, true, false),
        new ActionEntry <ItemType> (true, true, true, false),
        new ArchiveColumnSet <ItemType> (true, true, false, false),
        new ColumnSpec17 <ItemType> (true, true, false, false),
        new ColumnSpec18 <ItemType> (true, true, false, false),
        new ColumnSpec19 <ItemType> (true, true, false, true)});
        // The entry group goes after the specs, so its entries sit at positions 8 to 22 when all
        // groups are present.
        var withEntries = defns.Concat(entryGroup).ToList();
defns = withEntries;
}
if (FileSystemSyncView.IsInitialized)
{
        // ColumnSpec20 is added last and uses the three-flag overload.
        var spec20Group = new List <AppendResult>(new AppendResult[] {new ColumnSpec20 <ItemType> (false, false, false)});
        var withSpec20 = defns.Concat(spec20Group).ToList();
defns = withSpec20;
}
// When this node's DisableDefaultSort is false, every child is forced to false as well. When it is
// true, the ColumnSource step below is skipped too.
if (!DisableDefaultSort) { foreach (var defn1 in defns) { defn1.DisableDefaultSort = false; }
if (ColumnSource != null) {

// Appends at most one GroupMarker, the first in ColumnSource.Columns, to the end of the roster.
foreach(var defn2 in ColumnSource.Columns) { if (defn2 is GroupMarker) { defns.Add(defn2); break; }

}
}
}
// Items receives a copy of the list, with BannerEntry at index 0 and any GroupMarker at the last
// index.
Items = defns.ToArray();
}
}

/// <summary>
/// Mirrors ColumnSpec02 over an AppVersionColumn base. Its spec group includes ColumnSpec02 but
/// leaves out ColumnSpec03 itself.
/// </summary>
public class ColumnSpec03<ItemType> : FileQueryView.AppVersionColumn<ItemType>
{
public ColumnSpec03() { }
/// <summary>
/// Drops flag3 the same way as the other three-flag overloads.
/// </summary>
public ColumnSpec03(bool flag1, bool flag2, bool flag4) : base(flag1, flag2, flag4) { }
public ColumnSpec03(bool flag1, bool flag2, bool flag3, bool flag4) : base(flag1, flag2, flag3, flag4) { }
/// <summary>
/// The copy is built with defaults, so the four flags are not kept.
/// </summary>
public override AppendResult CreateInstance() { return new ColumnSpec03<ItemType>(); }
/// <summary>
/// The roster is built in the same sequence as in ColumnSpec02, so only the spec group differs.
/// </summary>
protected override void BuildChildren() {
List<AppendResult> defns;

// The leading BannerEntry stays in place even if IsInitialized is false.
var bannerOnly = new List<AppendResult>(new AppendResult[] {new BannerEntry <ItemType> (false, false, false, false)});
defns = bannerOnly;
if (FileSystemSyncView.IsInitialized)
{
        // Seven specs: 02 and 04 to 09.
        var specGroup = new List <AppendResult>(new AppendResult[] {new ColumnSpec02 <ItemType> (true, false, false, true),
        new ColumnSpec04 <ItemType> (true, false, false, false),
        new ColumnSpec05 <ItemType> (true, false, false, false),
        new ColumnSpec06 <ItemType> (true, false, false, true),
        new ColumnSpec07 <ItemType> (true, false, false, true),
        new ColumnSpec08 <ItemType> (true, false, false, true),
        new ColumnSpec09 <ItemType> (true, false, false, true)});
        // Builds a new list; the earlier one is only read.
        var withSpecs = defns.Concat(specGroup).ToList();
defns = withSpecs;
}
if (FileSystemSyncView.IsInitialized)
{
        // The fifteen-entry group is identical to the other builders.
        var entryGroup = new List <AppendResult>(new AppendResult[] {new ButtonEntry <ItemType> (false, false, false, true),
        new AuthorColumn <ItemType> (false, false, false, true),
        new ColumnSpec12 <ItemType> (true, false, false, true),
        new CheckEntry <ItemType> (true, true, true, false),
        new ColumnSpec14 <ItemType> (true, false, false, false),
        new ColumnSpec15 <ItemType> (true, true, false, true),
        new CompactColumnSet <ItemType> (false, false, true, false),
        new DetailColumnSet <ItemType> (false, false, true, false),
        new ExtendedColumnSet <ItemType> (false, false, false, false),
        new CountColumn <ItemType> (true, true, true, false),
        new ActionEntry <ItemType> (true, true, true, false),
        new ArchiveColumnSet <ItemType> (true, true, false, false),
        new ColumnSpec17 <ItemType> (true, true, false, false),
        new ColumnSpec18 <ItemType> (true, true, false, false),
        new ColumnSpec19 <ItemType> (true, true, false, true)});
        var withEntries = defns.Concat(entryGroup).ToList();
defns = withEntries;
}
if (FileSystemSyncView.IsInitialized)
{
        // Adds the trailing ColumnSpec20.
        var spec20Group = new List <AppendResult>(new AppendResult[] {new ColumnSpec20 <ItemType> (false, false, false)});
        var withSpec20 = defns.Concat(spec20Group).ToList();
defns = withSpec20;
}
// Passes down only a false DisableDefaultSort. A true value leaves the children's own settings in
// place.
if (!DisableDefaultSort) { foreach (var defn1 in defns) { defn1.DisableDefaultSort = false; }
if (ColumnSource != null) {

// Stops at the first GroupMarker.
foreach(var defn2 in ColumnSource.Columns) { if (defn2 is GroupMarker) { defns.Add(defn2); break; }

}
}
}
// Stores the snapshot, which has 24 entries, or 25 with a marker.
Items = defns.ToArray();
}
}

/// <summary>
/// Same roster pattern over an AppCopyrightColumn base, with ColumnSpec04 left out of its spec
/// group.
/// </summary>
public class ColumnSpec04<ItemType> : FileQueryView.AppCopyrightColumn<ItemType>
{
public ColumnSpec04() { }
/// <summary>
/// Three-flag form without flag3.
/// </summary>
public ColumnSpec04(bool flag1, bool flag2, bool flag4) : base(flag1, flag2, flag4) { }
public ColumnSpec04(bool flag1, bool flag2, bool flag3, bool flag4) : base(flag1, flag2, flag3, flag4) { }
/// <summary>
/// Creates a default instance and discards this one's flags.
/// </summary>
public override AppendResult CreateInstance() { return new ColumnSpec04<ItemType>(); }
/// <summary>
/// Same four-stage build as the other spec columns.
/// </summary>
protected override void BuildChildren() {
List<AppendResult> defns;

// BannerEntry is placed first, with all flags false.
var bannerOnly = new List<AppendResult>(new AppendResult[] {new BannerEntry <ItemType> (false, false, false, false)});
defns = bannerOnly;
if (FileSystemSyncView.IsInitialized)
{
        // Lists 02, 03 and 05 to 09. Inside these lists ColumnSpec04 is itself built with a false
        // final flag.
        var specGroup = new List <AppendResult>(new AppendResult[] {new ColumnSpec02 <ItemType> (true, false, false, true),
        new ColumnSpec03 <ItemType> (true, false, false, true),
        new ColumnSpec05 <ItemType> (true, false, false, false),
        new ColumnSpec06 <ItemType> (true, false, false, true),
        new ColumnSpec07 <ItemType> (true, false, false, true),
        new ColumnSpec08 <ItemType> (true, false, false, true),
        new ColumnSpec09 <ItemType> (true, false, false, true)});
        var withSpecs = defns.Concat(specGroup).ToList();
defns = withSpecs;
}
if (FileSystemSyncView.IsInitialized)
{
        var entryGroup = new List <AppendResult>(new AppendResult[] {new ButtonEntry <ItemType> (false, false, false, true),
        new AuthorColumn <ItemType> (false, false, false, true),
        new ColumnSpec12 <ItemType> (true, false, false, true),
        new CheckEntry <ItemType> (true, true, true, false),
        new ColumnSpec14 <ItemType> (true, false, false, false),
        new ColumnSpec15 <ItemType> (true, true, false, true),
        new CompactColumnSet <ItemType> (false, false, true, false),
        new DetailColumnSet <ItemType> (false, false, true, false),
        new ExtendedColumnSet <ItemType> (false, false, false, false),
        new CountColumn <ItemType> (true, true, true, false),
        new ActionEntry <ItemType> (true, true, true, false),
        new ArchiveColumnSet <ItemType> (true, true, false, false),
        new ColumnSpec17 <ItemType> (true, true, false, false),
        new ColumnSpec18 <ItemType> (true, true, false, false),
        new ColumnSpec19 <ItemType> (true, true, false, true)});
        // Appends the shared entry group after the specs.
        var withEntries = defns.Concat(entryGroup).ToList();
defns = withEntries;
}
if (FileSystemSyncView.IsInitialized)
{
        // ColumnSpec20 closes the roster.
        var spec20Group = new List <AppendResult>(new AppendResult[] {new ColumnSpec20 <ItemType> (false, false, false)});
        var withSpec20 = defns.Concat(spec20Group).ToList();
defns = withSpec20;
}
// Forces false on the children only when this instance has it false.
if (!DisableDefaultSort) { foreach (var defn1 in defns) { defn1.DisableDefaultSort = false; }
if (ColumnSource != null) {

// Takes the first GroupMarker and stops.
foreach(var defn2 in ColumnSource.Columns) { if (defn2 is GroupMarker) { defns.Add(defn2); break; }

}
}
}
// Copies the result into Items.
Items = defns.ToArray();
}
}

/// <summary>
/// Builds the roster over a DescriptionNode base. From here on the copy method is Clone rather than
/// CreateInstance.
/// </summary>
public class ColumnSpec05<ItemType> : FileQueryView.DescriptionNode<ItemType>
{
public ColumnSpec05() { }
/// <summary>
/// Passes flag1, flag2 and flag4 through.
/// </summary>
public ColumnSpec05(bool flag1, bool flag2, bool flag4) : base(flag1, flag2, flag4) { }
public ColumnSpec05(bool flag1, bool flag2, bool flag3, bool flag4) : base(flag1, flag2, flag3, flag4) { }
/// <summary>
/// Clone returns a default-constructed instance, so the flags are not copied.
/// </summary>
public override AppendResult Clone() { return new ColumnSpec05<ItemType>(); }
/// <summary>
/// Follows the same build order as the other spec columns, with ColumnSpec05 left out of its own
/// spec group.
/// </summary>
protected override void BuildChildren() {
List<AppendResult> defns;

// The leading BannerEntry does not depend on IsInitialized.
var bannerOnly = new List<AppendResult>(new AppendResult[] {new BannerEntry <ItemType> (false, false, false, false)});
defns = bannerOnly;
if (FileSystemSyncView.IsInitialized)
{
        // Lists 02 to 04 and 06 to 09, in ascending order.
        var specGroup = new List <AppendResult>(new AppendResult[] {new ColumnSpec02 <ItemType> (true, false, false, true),
        new ColumnSpec03 <ItemType> (true, false, false, true),
        new ColumnSpec04 <ItemType> (true, false, false, false),
        new ColumnSpec06 <ItemType> (true, false, false, true),
        new ColumnSpec07 <ItemType> (true, false, false, true),
        new ColumnSpec08 <ItemType> (true, false, false, true),
        new ColumnSpec09 <ItemType> (true, false, false, true)});
        var withSpecs = defns.Concat(specGroup).ToList();
defns = withSpecs;
}
if (FileSystemSyncView.IsInitialized)
{
        // Same fifteen entries as the other builders.
        var entryGroup = new List <AppendResult>(new AppendResult[] {new ButtonEntry <ItemType> (false, false, false, true),
        new AuthorColumn <ItemType> (false, false, false, true),
        new ColumnSpec12 <ItemType> (true, false, false, true),
        new CheckEntry <ItemType> (true, true, true, false),
        new ColumnSpec14 <ItemType> (true, false, false, false),
        new ColumnSpec15 <ItemType> (true, true, false, true),
        new CompactColumnSet <ItemType> (false, false, true, false),
        new DetailColumnSet <ItemType> (false, false, true, false),
        new ExtendedColumnSet <ItemType> (false, false, false, false),
        new CountColumn <ItemType> (true, true, true, false),
        new ActionEntry <ItemType> (true, true, true, false),
        new ArchiveColumnSet <ItemType> (true, true, false, false),
        new ColumnSpec17 <ItemType> (true, true, false, false),
        new ColumnSpec18 <ItemType> (true, true, false, false),
        new ColumnSpec19 <ItemType> (true, true, false, true)});
        var withEntries = defns.Concat(entryGroup).ToList();
defns = withEntries;
}
if (FileSystemSyncView.IsInitialized)
{
        // Appends ColumnSpec20.
        var spec20Group = new List <AppendResult>(new AppendResult[] {new ColumnSpec20 <ItemType> (false, false, false)});
        var withSpec20 = defns.Concat(spec20Group).ToList();
defns = withSpec20;
}
// A true DisableDefaultSort skips both the propagation and the GroupMarker step.
if (!DisableDefaultSort) { foreach (var defn1 in defns) { defn1.DisableDefaultSort = false; }
if (ColumnSource != null) {

// Adds only the first GroupMarker.
foreach(var defn2 in ColumnSource.Columns) { if (defn2 is GroupMarker) { defns.Add(defn2); break; }

}
}
}
// Items holds the fixed array.
Items = defns.ToArray();
}
}

/// <summary>
/// Same roster over a FavoriteShellEntry base, with ColumnSpec06 left out.
/// </summary>
public class ColumnSpec06<ItemType> : FileQueryView.FavoriteShellEntry<ItemType>
{
public ColumnSpec06() { }
/// <summary>
/// Three-flag overload, without flag3.
/// </summary>
public ColumnSpec06(bool flag1, bool flag2, bool flag4) : base(flag1, flag2, flag4) { }
public ColumnSpec06(bool flag1, bool flag2, bool flag3, bool flag4) : base(flag1, flag2, flag3, flag4) { }
/// <summary>
/// Clone yields a fresh default instance.
/// </summary>
public override AppendResult Clone() { return new ColumnSpec06<ItemType>(); }
/// <summary>
/// Assembles BannerEntry, the specs, the entry group and ColumnSpec20, in that order.
/// </summary>
protected override void BuildChildren() {
List<AppendResult> defns;

// Places BannerEntry first.
var bannerOnly = new List<AppendResult>(new AppendResult[] {new BannerEntry <ItemType> (false, false, false, false)});
defns = bannerOnly;
if (FileSystemSyncView.IsInitialized)
{
        // Lists 02 to 05 and 07 to 09.
        var specGroup = new List <AppendResult>(new AppendResult[] {new ColumnSpec02 <ItemType> (true, false, false, true),
        new ColumnSpec03 <ItemType> (true, false, false, true),
        new ColumnSpec04 <ItemType> (true, false, false, false),
        new ColumnSpec05 <ItemType> (true, false, false, false),
        new ColumnSpec07 <ItemType> (true, false, false, true),
        new ColumnSpec08 <ItemType> (true, false, false, true),
        new ColumnSpec09 <ItemType> (true, false, false, true)});
        var withSpecs = defns.Concat(specGroup).ToList();
defns = withSpecs;
}
if (FileSystemSyncView.IsInitialized)
{
        // The shared entry group is unchanged here.
        var entryGroup = new List <AppendResult>(new AppendResult[] {new ButtonEntry <ItemType> (false, false, false, true),
        new AuthorColumn <ItemType> (false, false, false, true),
        new ColumnSpec12 <ItemType> (true, false, false, true),
        new CheckEntry <ItemType> (true, true, true, false),
        new ColumnSpec14 <ItemType> (true, false, false, false),
        new ColumnSpec15 <ItemType> (true, true, false, true),
        new CompactColumnSet <ItemType> (false, false, true, false),
        new DetailColumnSet <ItemType> (false, false, true, false),
        new ExtendedColumnSet <ItemType> (false, false, false, false),
        new CountColumn <ItemType> (true, true, true, false),
        new ActionEntry <ItemType> (true, true, true, false),
        new ArchiveColumnSet <ItemType> (true, true, false, false),
        new ColumnSpec17 <ItemType> (true, true, false, false),
        new ColumnSpec18 <ItemType> (true, true, false, false),
        new ColumnSpec19 <ItemType> (true, true, false, true)});
        var withEntries = defns.Concat(entryGroup).ToList();
defns = withEntries;
}
if (FileSystemSyncView.IsInitialized)
{
        // ColumnSpec20 goes last.
        var spec20Group = new List <AppendResult>(new AppendResult[] {new ColumnSpec20 <ItemType> (false, false, false)});
        var withSpec20 = defns.Concat(spec20Group).ToList();
defns = withSpec20;
}
// Passes down a false DisableDefaultSort.
if (!DisableDefaultSort) { foreach (var defn1 in defns) { defn1.DisableDefaultSort = false; }
if (ColumnSource != null) {

// Takes the first GroupMarker from ColumnSource.
foreach(var defn2 in ColumnSource.Columns) { if (defn2 is GroupMarker) { defns.Add(defn2); break; }

}
}
}
// Stores the snapshot array.
Items = defns.ToArray();
}
}

/// <summary>
/// Builds the roster over a DefaultRuleSet base and fills it in BuildRules rather than
/// BuildChildren. ColumnSpec07 is left out of its own list.
/// </summary>
public class ColumnSpec07<ItemType> : FileQueryView.DefaultRuleSet<ItemType>
{
public ColumnSpec07() { }
/// <summary>
/// Drops flag3.
/// </summary>
public ColumnSpec07(bool flag1, bool flag2, bool flag4) : base(flag1, flag2, flag4) { }
public ColumnSpec07(bool flag1, bool flag2, bool flag3, bool flag4) : base(flag1, flag2, flag3, flag4) { }
/// <summary>
/// Clone does not keep the flags.
/// </summary>
public override AppendResult Clone() { return new ColumnSpec07<ItemType>(); }
/// <summary>
/// The body matches the BuildChildren bodies above, so the Items layout is the same even though the
/// hook differs.
/// </summary>
protected override void BuildRules() {
List<AppendResult> defns;

// Places BannerEntry first.
var bannerOnly = new List<AppendResult>(new AppendResult[] {new BannerEntry <ItemType> (false, false, false, false)});
defns = bannerOnly;
if (FileSystemSyncView.IsInitialized)
{
        // Lists 02 to 06, then 08 and 09.
        var specGroup = new List <AppendResult>(new AppendResult[] {new ColumnSpec02 <ItemType> (true, false, false, true),
        new ColumnSpec03 <ItemType> (true, false, false, true),
        new ColumnSpec04 <ItemType> (true, false, false, false),
        new ColumnSpec05 <ItemType> (true, false, false, false),
        new ColumnSpec06 <ItemType> (true, false, false, true),
        new ColumnSpec08 <ItemType> (true, false, false, true),
        new ColumnSpec09 <ItemType> (true, false, false, true)});
        var withSpecs = defns.Concat(specGroup).ToList();
defns = withSpecs;
}
if (FileSystemSyncView.IsInitialized)
{
        // The shared fifteen-entry group.
        var entryGroup = new List <AppendResult>(new AppendResult[] {new ButtonEntry <ItemType> (false, false, false, true),
        new AuthorColumn <ItemType> (false, false, false, true),
        new ColumnSpec12 <ItemType> (true, false, false, true),
        new CheckEntry <ItemType> (true, true, true, false),
        new ColumnSpec14 <ItemType> (true, false, false, false),
        new ColumnSpec15 <ItemType> (true, true, false, true),
        new CompactColumnSet <ItemType> (false, false, true, false),
        new DetailColumnSet <ItemType> (false, false, true, false),
        new ExtendedColumnSet <ItemType> (false, false, false, false),
        new CountColumn <ItemType> (true, true, true, false),
        new ActionEntry <ItemType> (true, true, true, false),
        new ArchiveColumnSet <ItemType> (true, true, false, false),
        new ColumnSpec17 <ItemType> (true, true, false, false),
        new ColumnSpec18 <ItemType> (true, true, false, false),
        new ColumnSpec19 <ItemType> (true, true, false, true)});
        var withEntries = defns.Concat(entryGroup).ToList();
defns = withEntries;
}
if (FileSystemSyncView.IsInitialized)
{
        // Appends ColumnSpec20.
        var spec20Group = new List <AppendResult>(new AppendResult[] {new ColumnSpec20 <ItemType> (false, false, false)});
        var withSpec20 = defns.Concat(spec20Group).ToList();
defns = withSpec20;
}
// Propagation and the marker step run only while DisableDefaultSort is false.
if (!DisableDefaultSort) { foreach (var defn1 in defns) { defn1.DisableDefaultSort = false; }
if (ColumnSource != null) {

// Takes the first GroupMarker.
foreach(var defn2 in ColumnSource.Columns) { if (defn2 is GroupMarker) { defns.Add(defn2); break; }

}
}
}
// Stores a copy in Items.
Items = defns.ToArray();
}
}

/// <summary>
/// Builds the roster over an InListRule base, also filled through BuildRules, with ColumnSpec08
/// left out.
/// </summary>
public class ColumnSpec08<ItemType> : FileQueryView.InListRule<ItemType>
{
public ColumnSpec08() { }
/// <summary>
/// Three-flag overload, without flag3.
/// </summary>
public ColumnSpec08(bool flag1, bool flag2, bool flag4) : base(flag1, flag2, flag4) { }
public ColumnSpec08(bool flag1, bool flag2, bool flag3, bool flag4) : base(flag1, flag2, flag3, flag4) { }
/// <summary>
/// Clone creates a default instance.
/// </summary>
public override AppendResult Clone() { return new ColumnSpec08<ItemType>(); }
/// <summary>
/// Same four-stage build; with all groups and a marker, the array holds 25 entries.
/// </summary>
protected override void BuildRules() {
List<AppendResult> defns;

// Places BannerEntry first.
var bannerOnly = new List<AppendResult>(new AppendResult[] {new BannerEntry <ItemType> (false, false, false, false)});
defns = bannerOnly;
if (FileSystemSyncView.IsInitialized)
{
        // Lists 02 to 07 and 09.
        var specGroup = new List <AppendResult>(new AppendResult[] {new ColumnSpec02 <ItemType> (true, false, false, true),
        new ColumnSpec03 <ItemType> (true, false, false, true),
        new ColumnSpec04 <ItemType> (true, false, false, false),
        new ColumnSpec05 <ItemType> (true, false, false, false),
        new ColumnSpec06 <ItemType> (true, false, false, true),
        new ColumnSpec07 <ItemType> (true, false, false, true),
        new ColumnSpec09 <ItemType> (true, false, false, true)});
        var withSpecs = defns.Concat(specGroup).ToList();
defns = withSpecs;
}
if (FileSystemSyncView.IsInitialized)
{
        // The shared entry group.
        var entryGroup = new List <AppendResult>(new AppendResult[] {new ButtonEntry <ItemType> (false, false, false, true),
        new AuthorColumn <ItemType> (false, false, false, true),
        new ColumnSpec12 <ItemType> (true, false, false, true),
        new CheckEntry <ItemType> (true, true, true, false),
        new ColumnSpec14 <ItemType> (true, false, false, false),
        new ColumnSpec15 <ItemType> (true, true, false, true),
        new CompactColumnSet <ItemType> (false, false, true, false),
        new DetailColumnSet <ItemType> (false, false, true, false),
        new ExtendedColumnSet <ItemType> (false, false, false, false),
        new CountColumn <ItemType> (true, true, true, false),
        new ActionEntry <ItemType> (true, true, true, false),
        new ArchiveColumnSet <ItemType> (true, true, false, false),
        new ColumnSpec17 <ItemType> (true, true, false, false),
        new ColumnSpec18 <ItemType> (true, true, false, false),
        new ColumnSpec19 <ItemType> (true, true, false, true)});
        var withEntries = defns.Concat(entryGroup).ToList();
defns = withEntries;
}
if (FileSystemSyncView.IsInitialized)
{
        // Appends ColumnSpec20.
        var spec20Group = new List <AppendResult>(new AppendResult[] {new ColumnSpec20 <ItemType> (false, false, false)});
        var withSpec20 = defns.Concat(spec20Group).ToList();
defns = withSpec20;
}
// A false DisableDefaultSort is passed to every child here.
if (!DisableDefaultSort) { foreach (var defn1 in defns) { defn1.DisableDefaultSort = false; }
if (ColumnSource != null) {

// The explicit cast makes the added element an AppendResult before it is appended. Only the first
// marker is taken.
foreach(var defn2 in ColumnSource.Columns) { if (defn2 is GroupMarker) { defns.Add((AppendResult) defn2); break; }

}
}
}
// Items receives the array copy.
Items = defns.ToArray();
}
}

public partial class ColumnSpec09<ItemType> : FileQueryView.LikeRule<ItemType>
{
/// <summary>
/// ColumnSpec09 sits over a LikeRule base and has no roster builder in this part of the class. It
/// appears only as a sibling entry in the other lists.
/// </summary>
public ColumnSpec09() { }
/// <summary>
/// Passes flag1, flag2 and flag4 through and leaves out flag3.
/// </summary>
public ColumnSpec09(bool flag1, bool flag2, bool flag4) : base(flag1, flag2, flag4) { }
/// <summary>
/// All four flags go to the LikeRule base in order.
/// </summary>
public ColumnSpec09(bool flag1, bool flag2, bool flag3, bool flag4) : base(flag1, flag2, flag3, flag4) { }
/// <summary>
/// Clone returns a new default instance, so the flags given to this one are not reproduced.
/// </summary>
public override AppendResult Clone() { return new ColumnSpec09<ItemType>(); }
}
}
}
