/*
 * Builds the ordered entry lists that several nested generic classes of AppInfoGrid assign to
 * their inherited Items array, each inside the build hook it overrides (BuildColumns,
 * InitializeChain, InitializeSteps or BuildFilters). Each build starts from the same nine entries.
 * It then adds a larger group and ExtendedSortRuleP only when FileSystemSyncView.IsInitialized is
 * true, and a class leaves an instance of its own type out of that group. When the inherited
 * DisableDefaultSort flag is false, the built entries get DisableDefaultSort cleared and the first
 * GroupMarker in ColumnSource.Columns is appended. The classes create instances of one another, so
 * each result depends on the sync state at the moment its build runs.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data.Linq;
using System.Windows;
using GarreLix.FileSystem.UI.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
public partial class AppInfoGrid : DependencyObject, IPagedDocument
{
/// <summary>
/// Generic over TItem, which it passes unchanged to every entry it creates. Its build hook is
/// BuildColumns, and because PrintMenuBuilder is not among the listed types, its conditional group
/// contributes all fifteen entries.
/// </summary>
public class PrintMenuBuilder<TItem> : FileListView10.DefaultColumnSet<TItem>
{
public PrintMenuBuilder() { }
/// <summary>
/// Both flag constructors forward their arguments to the DefaultColumnSet base in the same order,
/// with optionExtra third in the four-flag form; this class stores nothing itself.
/// </summary>
public PrintMenuBuilder(Boolean optionA, Boolean optionB, Boolean optionC) : base(optionA, optionB, optionC) { }
public PrintMenuBuilder(Boolean optionA, Boolean optionB, Boolean optionExtra, Boolean optionC) : base(optionA, optionB, optionExtra, optionC) { }
/// <summary>
/// Builds the copy with the parameterless constructor, so flags given to the other constructors are
/// not passed on and the clone starts with whatever that base constructor sets.
/// </summary>
public override AppendResult Clone()
{
return new PrintMenuBuilder<TItem>();
}
/// <summary>
/// Rebuilds the list from scratch on every call and replaces Items at the end, so earlier contents
/// of Items are never merged in; the list order here becomes the order of Items.
/// </summary>
protected override void BuildColumns()
{
// These nine entries are present whatever the sync state; each is a new instance for TItem, and
// the flag sets differ per entry (the first takes four false flags).
var entries = new List<AppendResult>(new AppendResult[]{
        new BaseSortRuleA<TItem>(false, false, false, false)
    ,   new AppTitleSorter<TItem>(true, false, false, true)
    ,   new AppVersionSorter<TItem>(true, false, false, true)
    ,   new BaseSortRuleD<TItem>(true, false, false, false)
    ,   new BaseSortRuleE<TItem>(true, false, false, false)
    ,   new DownloadsItem<TItem>(true, false, false, true)
    ,   new AppRuntimeTypeRule<TItem>(true, false, false, true)
    ,   new AppRuntimeVersionRule<TItem>(true, false, false, true)
    ,   new SortableColumn<TItem>(true, false, false, true)
});
// The fifteen-entry group is added only if FileSystemSyncView.IsInitialized is true when this
// method runs; this method does not check again later.
if(FileSystemSyncView.IsInitialized)
{
entries.AddRange(new AppendResult[]{
        new DetailColumnSet<TItem>(false, false, false, true)
    ,   new CreatedColumn<TItem>(false, false, false, true)
    ,   new AccessColumn<TItem>(true, false, false, true)
    ,   new CompactColumnSet2<TItem>(true, true, true, false)
    ,   new CountColumn<TItem>(true, false, false, false)
    ,   new CompressedFolderItem<TItem>(true, true, false, true)
    ,   new CompactMenuBuilder<TItem>(false, false, true, false)
    ,   new DetailMenuBuilder<TItem>(false, false, true, false)
    ,   new ExtendedSortRuleI<TItem>(false, false, false, false)
    ,   new ExtendedSortRuleJ<TItem>(true, true, true, false)
    ,   new DefaultCatalog<TItem>(true, true, true, false)
    ,   new ExtendedColumnSet<TItem>(true, true, false, false)
    ,   new CompactColumnSet<TItem>(true, true, false, false)
    ,   new AdminItem<TItem>(true, true, false, false)
    ,   new ExtendedSortRuleO<TItem>(true, true, false, true)
});
}
// ExtendedSortRuleP has its own block after the group, so when the state is true it lands last
// among the built entries; it is the only entry here created with the three-flag constructor.
if(FileSystemSyncView.IsInitialized)
{
entries.AddRange(new AppendResult[]{
        new ExtendedSortRuleP<TItem>(false, false, false)
});
}
// This builder's own DisableDefaultSort decides both steps below; when it is true, entries keep
// the DisableDefaultSort values their constructors gave them and no GroupMarker is taken from
// ColumnSource.
if(!DisableDefaultSort)
{
// Clears DisableDefaultSort on each entry built so far; this runs before the GroupMarker is
// appended, so that borrowed entry keeps its own flag.
foreach (AppendResult entry in entries)
{
entry.DisableDefaultSort = false;
}
// A null ColumnSource skips the marker search without error, leaving only the built entries.
if(ColumnSource != null)
{
foreach(AppendResult entry in ColumnSource.Columns)
{
// Only the first GroupMarker in ColumnSource.Columns is taken; the break ends the scan so a second
// marker is never appended, and the entry is added as found rather than cloned.
if ((entry) is GroupMarker)
{
entries.Add(entry);
break;
}
}
}
}
// Worked count: with IsInitialized true and a GroupMarker found, Items holds 9 + 15 + 1 + 1 = 26
// entries; with IsInitialized false and a null ColumnSource it holds the 9 base entries.
Items = entries.ToArray();
}
}

/// <summary>
/// Same list contents and order as PrintMenuBuilder, but on the IsDirectorySort base and through
/// InitializeChain; the lists are written out separately, so a change to one has to be repeated by
/// hand in the other if both should stay equal.
/// </summary>
public class StandardMenuBuilder<TItem> : FileListView10.IsDirectorySort<TItem>
{
public StandardMenuBuilder() { }
public StandardMenuBuilder(Boolean optionA, Boolean optionB, Boolean optionC) : base(optionA, optionB, optionC) { }
public StandardMenuBuilder(Boolean optionA, Boolean optionB, Boolean optionExtra, Boolean optionC) : base(optionA, optionB, optionExtra, optionC) { }
public override AppendResult Clone()
{
return new StandardMenuBuilder<TItem>();
}
/// <summary>
/// Produces 9 entries when FileSystemSyncView.IsInitialized is false and 25 when it is true, plus
/// one GroupMarker when DisableDefaultSort is false and ColumnSource holds one.
/// </summary>
protected override void InitializeChain()
{
var entries = new List<AppendResult>(new AppendResult[]{
        new BaseSortRuleA<TItem>(false, false, false, false)
    ,   new AppTitleSorter<TItem>(true, false, false, true)
    ,   new AppVersionSorter<TItem>(true, false, false, true)
    ,   new BaseSortRuleD<TItem>(true, false, false, false)
    ,   new BaseSortRuleE<TItem>(true, false, false, false)
    ,   new DownloadsItem<TItem>(true, false, false, true)
    ,   new AppRuntimeTypeRule<TItem>(true, false, false, true)
    ,   new AppRuntimeVersionRule<TItem>(true, false, false, true)
    ,   new SortableColumn<TItem>(true, false, false, true)
});
if(FileSystemSyncView.IsInitialized)
{
entries.AddRange(new AppendResult[]{
        new DetailColumnSet<TItem>(false, false, false, true)
    ,   new CreatedColumn<TItem>(false, false, false, true)
    ,   new AccessColumn<TItem>(true, false, false, true)
    ,   new CompactColumnSet2<TItem>(true, true, true, false)
    ,   new CountColumn<TItem>(true, false, false, false)
    ,   new CompressedFolderItem<TItem>(true, true, false, true)
    ,   new CompactMenuBuilder<TItem>(false, false, true, false)
    ,   new DetailMenuBuilder<TItem>(false, false, true, false)
    ,   new ExtendedSortRuleI<TItem>(false, false, false, false)
    ,   new ExtendedSortRuleJ<TItem>(true, true, true, false)
    ,   new DefaultCatalog<TItem>(true, true, true, false)
    ,   new ExtendedColumnSet<TItem>(true, true, false, false)
    ,   new CompactColumnSet<TItem>(true, true, false, false)
    ,   new AdminItem<TItem>(true, true, false, false)
    ,   new ExtendedSortRuleO<TItem>(true, true, false, true)
});
}
if(FileSystemSyncView.IsInitialized)
{
entries.AddRange(new AppendResult[]{
        new ExtendedSortRuleP<TItem>(false, false, false)
});
}
if(!DisableDefaultSort)
{
foreach (AppendResult entry in entries)
{
entry.DisableDefaultSort = false;
}
if(ColumnSource != null)
{
foreach(AppendResult entry in ColumnSource.Columns)
{
if ((entry) is GroupMarker)
{
entries.Add(entry);
break;
}
}
}
}
// ToArray makes a new array, so code holding the previous Items array does not see the new
// entries.
Items = entries.ToArray();
}
}

public partial class CompressedFolderItem<ItemType> : FileListView10.CreateTimeSort<ItemType>
{
/// <summary>
/// Uses the InitializeSteps hook of the CreateTimeSort base; its conditional group has fourteen
/// entries because CompressedFolderItem itself is left out.
/// </summary>
protected override void InitializeSteps()
{
var entries = new List<AppendResult>(new AppendResult[]{
        new BaseSortRuleA<ItemType>(false, false, false, false)
    ,   new AppTitleSorter<ItemType>(true, false, false, true)
    ,   new AppVersionSorter<ItemType>(true, false, false, true)
    ,   new BaseSortRuleD<ItemType>(true, false, false, false)
    ,   new BaseSortRuleE<ItemType>(true, false, false, false)
    ,   new DownloadsItem<ItemType>(true, false, false, true)
    ,   new AppRuntimeTypeRule<ItemType>(true, false, false, true)
    ,   new AppRuntimeVersionRule<ItemType>(true, false, false, true)
    ,   new SortableColumn<ItemType>(true, false, false, true)
});
if(FileSystemSyncView.IsInitialized)
{
// Unlike PrintMenuBuilder's group, no CompressedFolderItem sits between CountColumn and
// CompactMenuBuilder, so an instance never lists another of its own type; with the state true the
// count is 9 + 14 + 1 = 24 before any GroupMarker.
entries.AddRange(new AppendResult[]{
        new DetailColumnSet<ItemType>(false, false, false, true)
    ,   new CreatedColumn<ItemType>(false, false, false, true)
    ,   new AccessColumn<ItemType>(true, false, false, true)
    ,   new CompactColumnSet2<ItemType>(true, true, true, false)
    ,   new CountColumn<ItemType>(true, false, false, false)
    ,   new CompactMenuBuilder<ItemType>(false, false, true, false)
    ,   new DetailMenuBuilder<ItemType>(false, false, true, false)
    ,   new ExtendedSortRuleI<ItemType>(false, false, false, false)
    ,   new ExtendedSortRuleJ<ItemType>(true, true, true, false)
    ,   new DefaultCatalog<ItemType>(true, true, true, false)
    ,   new ExtendedColumnSet<ItemType>(true, true, false, false)
    ,   new CompactColumnSet<ItemType>(true, true, false, false)
    ,   new AdminItem<ItemType>(true, true, false, false)
    ,   new ExtendedSortRuleO<ItemType>(true, true, false, true)
});
}
if(FileSystemSyncView.IsInitialized)
{
entries.AddRange(new AppendResult[]{
        new ExtendedSortRuleP<ItemType>(false, false, false)
});
}
if(!DisableDefaultSort)
{
foreach (AppendResult entry in entries)
{
entry.DisableDefaultSort = false;
}
if(ColumnSource != null)
{
foreach(AppendResult entry in ColumnSource.Columns)
{
if ((entry) is GroupMarker)
{
entries.Add(entry);
break;
}
}
}
}
Items = entries.ToArray();
}
}

/// <summary>
/// Extends FileExistsFilter and fills Items in InitializeChain; other builders here create
/// CompactMenuBuilder instances in their conditional group, but its own group leaves it out.
/// </summary>
public class CompactMenuBuilder<TItem> : FileListView10.FileExistsFilter<TItem>
{
public CompactMenuBuilder() { }
public CompactMenuBuilder(Boolean optionA, Boolean optionB, Boolean optionC) : base(optionA, optionB, optionC) { }
public CompactMenuBuilder(Boolean optionA, Boolean optionB, Boolean optionExtra, Boolean optionC) : base(optionA, optionB, optionExtra, optionC) { }
public override AppendResult Clone()
{
return new CompactMenuBuilder<TItem>();
}
protected override void InitializeChain()
{
var entries = new List<AppendResult>(new AppendResult[]{
        new BaseSortRuleA<TItem>(false, false, false, false)
    ,   new AppTitleSorter<TItem>(true, false, false, true)
    ,   new AppVersionSorter<TItem>(true, false, false, true)
    ,   new BaseSortRuleD<TItem>(true, false, false, false)
    ,   new BaseSortRuleE<TItem>(true, false, false, false)
    ,   new DownloadsItem<TItem>(true, false, false, true)
    ,   new AppRuntimeTypeRule<TItem>(true, false, false, true)
    ,   new AppRuntimeVersionRule<TItem>(true, false, false, true)
    ,   new SortableColumn<TItem>(true, false, false, true)
});
if(FileSystemSyncView.IsInitialized)
{
// CompactMenuBuilder is the entry missing here, where it would follow CompressedFolderItem, so
// DetailMenuBuilder comes directly after CompressedFolderItem and the group has fourteen entries.
entries.AddRange(new AppendResult[]{
        new DetailColumnSet<TItem>(false, false, false, true)
    ,   new CreatedColumn<TItem>(false, false, false, true)
    ,   new AccessColumn<TItem>(true, false, false, true)
    ,   new CompactColumnSet2<TItem>(true, true, true, false)
    ,   new CountColumn<TItem>(true, false, false, false)
    ,   new CompressedFolderItem<TItem>(true, true, false, true)
    ,   new DetailMenuBuilder<TItem>(false, false, true, false)
    ,   new ExtendedSortRuleI<TItem>(false, false, false, false)
    ,   new ExtendedSortRuleJ<TItem>(true, true, true, false)
    ,   new DefaultCatalog<TItem>(true, true, true, false)
    ,   new ExtendedColumnSet<TItem>(true, true, false, false)
    ,   new CompactColumnSet<TItem>(true, true, false, false)
    ,   new AdminItem<TItem>(true, true, false, false)
    ,   new ExtendedSortRuleO<TItem>(true, true, false, true)
});
}
if(FileSystemSyncView.IsInitialized)
{
entries.AddRange(new AppendResult[]{
        new ExtendedSortRuleP<TItem>(false, false, false)
});
}
// Clearing runs after both conditional blocks, so ExtendedSortRuleP and the group entries are
// cleared too when the state is true.
if(!DisableDefaultSort)
{
foreach (AppendResult entry in entries)
{
entry.DisableDefaultSort = false;
}
if(ColumnSource != null)
{
foreach(AppendResult entry in ColumnSource.Columns)
{
if ((entry) is GroupMarker)
{
entries.Add(entry);
break;
}
}
}
}
Items = entries.ToArray();
}
}

/// <summary>
/// Sits on ArchiveFilter and builds in BuildFilters; it is not one of the listed types, so its list
/// matches PrintMenuBuilder's entry for entry.
/// </summary>
public class ArchiveMenuBuilder<TItem> : FileListView10.ArchiveFilter<TItem>
{
public ArchiveMenuBuilder() { }
public ArchiveMenuBuilder(Boolean optionA, Boolean optionB, Boolean optionC) : base(optionA, optionB, optionC) { }
public ArchiveMenuBuilder(Boolean optionA, Boolean optionB, Boolean optionExtra, Boolean optionC) : base(optionA, optionB, optionExtra, optionC) { }
public override AppendResult Clone()
{
return new ArchiveMenuBuilder<TItem>();
}
/// <summary>
/// With the state true and a GroupMarker found, Items ends at 26 entries with the marker in last
/// place.
/// </summary>
protected override void BuildFilters()
{
var entries = new List<AppendResult>(new AppendResult[]{
        new BaseSortRuleA<TItem>(false, false, false, false)
    ,   new AppTitleSorter<TItem>(true, false, false, true)
    ,   new AppVersionSorter<TItem>(true, false, false, true)
    ,   new BaseSortRuleD<TItem>(true, false, false, false)
    ,   new BaseSortRuleE<TItem>(true, false, false, false)
    ,   new DownloadsItem<TItem>(true, false, false, true)
    ,   new AppRuntimeTypeRule<TItem>(true, false, false, true)
    ,   new AppRuntimeVersionRule<TItem>(true, false, false, true)
    ,   new SortableColumn<TItem>(true, false, false, true)
});
if(FileSystemSyncView.IsInitialized)
{
entries.AddRange(new AppendResult[]{
        new DetailColumnSet<TItem>(false, false, false, true)
    ,   new CreatedColumn<TItem>(false, false, false, true)
    ,   new AccessColumn<TItem>(true, false, false, true)
    ,   new CompactColumnSet2<TItem>(true, true, true, false)
    ,   new CountColumn<TItem>(true, false, false, false)
    ,   new CompressedFolderItem<TItem>(true, true, false, true)
    ,   new CompactMenuBuilder<TItem>(false, false, true, false)
    ,   new DetailMenuBuilder<TItem>(false, false, true, false)
    ,   new ExtendedSortRuleI<TItem>(false, false, false, false)
    ,   new ExtendedSortRuleJ<TItem>(true, true, true, false)
    ,   new DefaultCatalog<TItem>(true, true, true, false)
    ,   new ExtendedColumnSet<TItem>(true, true, false, false)
    ,   new CompactColumnSet<TItem>(true, true, false, false)
    ,   new AdminItem<TItem>(true, true, false, false)
    ,   new ExtendedSortRuleO<TItem>(true, true, false, true)
});
}
if(FileSystemSyncView.IsInitialized)
{
entries.AddRange(new AppendResult[]{
        new ExtendedSortRuleP<TItem>(false, false, false)
});
}
if(!DisableDefaultSort)
{
foreach (AppendResult entry in entries)
{
entry.DisableDefaultSort = false;
}
// The marker search is nested inside the DisableDefaultSort check, so a builder that disables
// default sorting never gets a GroupMarker even when ColumnSource holds one.
if(ColumnSource != null)
{
foreach(AppendResult entry in ColumnSource.Columns)
{
if ((entry) is GroupMarker)
{
entries.Add(entry);
break;
}
}
}
}
Items = entries.ToArray();
}
}

/// <summary>
/// Extends CreatedSort and builds in InitializeChain; its group drops its own type, so the order
/// goes from CompactMenuBuilder straight to ExtendedSortRuleI.
/// </summary>
public class DetailMenuBuilder<TItem> : FileListView10.CreatedSort<TItem>
{
public DetailMenuBuilder() { }
public DetailMenuBuilder(Boolean optionA, Boolean optionB, Boolean optionC) : base(optionA, optionB, optionC) { }
public DetailMenuBuilder(Boolean optionA, Boolean optionB, Boolean optionExtra, Boolean optionC) : base(optionA, optionB, optionExtra, optionC) { }
public override AppendResult Clone()
{
return new DetailMenuBuilder<TItem>();
}
protected override void InitializeChain()
{
var entries = new List<AppendResult>(new AppendResult[]{
        new BaseSortRuleA<TItem>(false, false, false, false)
    ,   new AppTitleSorter<TItem>(true, false, false, true)
    ,   new AppVersionSorter<TItem>(true, false, false, true)
    ,   new BaseSortRuleD<TItem>(true, false, false, false)
    ,   new BaseSortRuleE<TItem>(true, false, false, false)
    ,   new DownloadsItem<TItem>(true, false, false, true)
    ,   new AppRuntimeTypeRule<TItem>(true, false, false, true)
    ,   new AppRuntimeVersionRule<TItem>(true, false, false, true)
    ,   new SortableColumn<TItem>(true, false, false, true)
});
if(FileSystemSyncView.IsInitialized)
{
// Fourteen entries when the state is true, so Items reaches 9 + 14 + 1 = 24 entries, or 25 with a
// GroupMarker.
entries.AddRange(new AppendResult[]{
        new DetailColumnSet<TItem>(false, false, false, true)
    ,   new CreatedColumn<TItem>(false, false, false, true)
    ,   new AccessColumn<TItem>(true, false, false, true)
    ,   new CompactColumnSet2<TItem>(true, true, true, false)
    ,   new CountColumn<TItem>(true, false, false, false)
    ,   new CompressedFolderItem<TItem>(true, true, false, true)
    ,   new CompactMenuBuilder<TItem>(false, false, true, false)
    ,   new ExtendedSortRuleI<TItem>(false, false, false, false)
    ,   new ExtendedSortRuleJ<TItem>(true, true, true, false)
    ,   new DefaultCatalog<TItem>(true, true, true, false)
    ,   new ExtendedColumnSet<TItem>(true, true, false, false)
    ,   new CompactColumnSet<TItem>(true, true, false, false)
    ,   new AdminItem<TItem>(true, true, false, false)
    ,   new ExtendedSortRuleO<TItem>(true, true, false, true)
});
}
if(FileSystemSyncView.IsInitialized)
{
entries.AddRange(new AppendResult[]{
        new ExtendedSortRuleP<TItem>(false, false, false)
});
}
if(!DisableDefaultSort)
{
foreach (AppendResult entry in entries)
{
entry.DisableDefaultSort = false;
}
if(ColumnSource != null)
{
foreach(AppendResult entry in ColumnSource.Columns)
{
if ((entry) is GroupMarker)
{
entries.Add(entry);
break;
}
}
}
}
Items = entries.ToArray();
}
}

/// <summary>
/// Extends AccessedSort and, like ArchiveMenuBuilder, builds in a BuildFilters override; it leaves
/// ExtendedSortRuleI out of its own group.
/// </summary>
public class ExtendedSortRuleI<TItem> : FileListView10.AccessedSort<TItem>
{
public ExtendedSortRuleI() { }
public ExtendedSortRuleI(Boolean optionA, Boolean optionB, Boolean optionC) : base(optionA, optionB, optionC) { }
public ExtendedSortRuleI(Boolean optionA, Boolean optionB, Boolean optionExtra, Boolean optionC) : base(optionA, optionB, optionExtra, optionC) { }
public override AppendResult Clone()
{
return new ExtendedSortRuleI<TItem>();
}
protected override void BuildFilters()
{
var entries = new List<AppendResult>(new AppendResult[]{
        new BaseSortRuleA<TItem>(false, false, false, false)
    ,   new AppTitleSorter<TItem>(true, false, false, true)
    ,   new AppVersionSorter<TItem>(true, false, false, true)
    ,   new BaseSortRuleD<TItem>(true, false, false, false)
    ,   new BaseSortRuleE<TItem>(true, false, false, false)
    ,   new DownloadsItem<TItem>(true, false, false, true)
    ,   new AppRuntimeTypeRule<TItem>(true, false, false, true)
    ,   new AppRuntimeVersionRule<TItem>(true, false, false, true)
    ,   new SortableColumn<TItem>(true, false, false, true)
});
if(FileSystemSyncView.IsInitialized)
{
// Here DetailMenuBuilder is followed directly by ExtendedSortRuleJ, skipping the place where
// ExtendedSortRuleI stands in the other lists.
entries.AddRange(new AppendResult[]{
        new DetailColumnSet<TItem>(false, false, false, true)
    ,   new CreatedColumn<TItem>(false, false, false, true)
    ,   new AccessColumn<TItem>(true, false, false, true)
    ,   new CompactColumnSet2<TItem>(true, true, true, false)
    ,   new CountColumn<TItem>(true, false, false, false)
    ,   new CompressedFolderItem<TItem>(true, true, false, true)
    ,   new CompactMenuBuilder<TItem>(false, false, true, false)
    ,   new DetailMenuBuilder<TItem>(false, false, true, false)
    ,   new ExtendedSortRuleJ<TItem>(true, true, true, false)
    ,   new DefaultCatalog<TItem>(true, true, true, false)
    ,   new ExtendedColumnSet<TItem>(true, true, false, false)
    ,   new CompactColumnSet<TItem>(true, true, false, false)
    ,   new AdminItem<TItem>(true, true, false, false)
    ,   new ExtendedSortRuleO<TItem>(true, true, false, true)
});
}
if(FileSystemSyncView.IsInitialized)
{
entries.AddRange(new AppendResult[]{
        new ExtendedSortRuleP<TItem>(false, false, false)
});
}
// Only entries created by this call are cleared; entries in ColumnSource, including the appended
// marker, are left as they are.
if(!DisableDefaultSort)
{
foreach (AppendResult entry in entries)
{
entry.DisableDefaultSort = false;
}
if(ColumnSource != null)
{
foreach(AppendResult entry in ColumnSource.Columns)
{
if ((entry) is GroupMarker)
{
entries.Add(entry);
break;
}
}
}
}
Items = entries.ToArray();
}
}

/// <summary>
/// Extends AttributeSort with a BuildFilters override; its group omits ExtendedSortRuleJ and goes
/// from ExtendedSortRuleI straight to DefaultCatalog.
/// </summary>
public class ExtendedSortRuleJ<TItem> : FileListView10.AttributeSort<TItem>
{
public ExtendedSortRuleJ() { }
public ExtendedSortRuleJ(Boolean optionA, Boolean optionB, Boolean optionC) : base(optionA, optionB, optionC) { }
public ExtendedSortRuleJ(Boolean optionA, Boolean optionB, Boolean optionExtra, Boolean optionC) : base(optionA, optionB, optionExtra, optionC) { }
public override AppendResult Clone()
{
return new ExtendedSortRuleJ<TItem>();
}
protected override void BuildFilters()
{
var entries = new List<AppendResult>(new AppendResult[]{
        new BaseSortRuleA<TItem>(false, false, false, false)
    ,   new AppTitleSorter<TItem>(true, false, false, true)
    ,   new AppVersionSorter<TItem>(true, false, false, true)
    ,   new BaseSortRuleD<TItem>(true, false, false, false)
    ,   new BaseSortRuleE<TItem>(true, false, false, false)
    ,   new DownloadsItem<TItem>(true, false, false, true)
    ,   new AppRuntimeTypeRule<TItem>(true, false, false, true)
    ,   new AppRuntimeVersionRule<TItem>(true, false, false, true)
    ,   new SortableColumn<TItem>(true, false, false, true)
});
if(FileSystemSyncView.IsInitialized)
{
entries.AddRange(new AppendResult[]{
        new DetailColumnSet<TItem>(false, false, false, true)
    ,   new CreatedColumn<TItem>(false, false, false, true)
    ,   new AccessColumn<TItem>(true, false, false, true)
    ,   new CompactColumnSet2<TItem>(true, true, true, false)
    ,   new CountColumn<TItem>(true, false, false, false)
    ,   new CompressedFolderItem<TItem>(true, true, false, true)
    ,   new CompactMenuBuilder<TItem>(false, false, true, false)
    ,   new DetailMenuBuilder<TItem>(false, false, true, false)
    ,   new ExtendedSortRuleI<TItem>(false, false, false, false)
    ,   new DefaultCatalog<TItem>(true, true, true, false)
    ,   new ExtendedColumnSet<TItem>(true, true, false, false)
    ,   new CompactColumnSet<TItem>(true, true, false, false)
    ,   new AdminItem<TItem>(true, true, false, false)
    ,   new ExtendedSortRuleO<TItem>(true, true, false, true)
});
}
// When FileSystemSyncView.IsInitialized is false neither block runs, so Items gets the nine base
// entries plus, if allowed, one GroupMarker: 9 or 10 in total.
if(FileSystemSyncView.IsInitialized)
{
entries.AddRange(new AppendResult[]{
        new ExtendedSortRuleP<TItem>(false, false, false)
});
}
if(!DisableDefaultSort)
{
foreach (AppendResult entry in entries)
{
entry.DisableDefaultSort = false;
}
if(ColumnSource != null)
{
foreach(AppendResult entry in ColumnSource.Columns)
{
if ((entry) is GroupMarker)
{
entries.Add(entry);
break;
}
}
}
}
// Assigning Items is the method's only output; it returns nothing, so callers read the result from
// Items after the hook has run.
Items = entries.ToArray();
}
}

public partial class DefaultCatalog<ItemType> : FileListView10.EncryptedSort<ItemType>
{
/// <summary>
/// Constructors forward the flags unchanged to the EncryptedSort base; the builders above create
/// DefaultCatalog with flags true, true, true, false.
/// </summary>
public DefaultCatalog() { }
public DefaultCatalog(Boolean optionA, Boolean optionB, Boolean optionC) : base(optionA, optionB, optionC) { }
public DefaultCatalog(Boolean optionA, Boolean optionB, Boolean optionExtra, Boolean optionC) : base(optionA, optionB, optionExtra, optionC) { }
/// <summary>
/// Builds the copy with the parameterless constructor, dropping any flags set through the other
/// constructors.
/// </summary>
public override AppendResult Clone()
{
return new DefaultCatalog<ItemType>();
}
}
}
}
