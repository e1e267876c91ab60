/*
 * Builds, for each nested generic option node below, the ordered Items array that node exposes.
 * Every build override, whatever its name (BuildItems, InitializeSteps, InitializeChain or
 * BuildFilters), starts a list with an EmptyColumnOptions node. It adds newly constructed sibling
 * nodes and a FileIdArrayOptions node only while the static FileSystemSyncView.IsInitialized flag
 * is true. Then, unless the instance's DisableDefaultSort is set, it clears that flag on every
 * entry and appends the first GroupMarker found in ColumnSource.Columns. ColumnSource and
 * DisableDefaultSort are read when the override runs, so they need their values before then.
 */
using System.Linq;
using System.Windows;
using System.Collections.Generic;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
public partial class FileListView8 : DependencyObject, IPagedDocument
{
public partial class ExtensionMenuNode<ItemType> : FileListView10.FolderFilter<ItemType>
{
/// <summary>
/// Rebuilds Items from scratch on each call. Before FileSystemSyncView is initialized the result is
/// just EmptyColumnOptions, plus a GroupMarker if one is picked up below: 1 or 2 entries. Once
/// initialized it is 1 + 14 siblings + 1 FileIdArrayOptions = 16 entries, or 17 with a GroupMarker.
/// ExtensionMenuNode leaves itself out of its sibling list, so ButtonItem takes the third sibling
/// slot.
/// </summary>
protected override void BuildItems()
{
// EmptyColumnOptions is added unconditionally and stays at index 0, so Items is never empty.
var entries=new List<AppendResult>{new FileListView8.EmptyColumnOptions<ItemType>(false, false, false, false)};

// The sibling block depends on the flag's value at the moment of this call, not when the instance
// was constructed.
if(FileSystemSyncView.IsInitialized)
{
// Sibling order here becomes the order of Items. Each sibling type gets the same four flag values
// in every list in this file (ButtonItem is always true, true, true, false), so changing one
// type's flags means editing every list that contains it.
entries.AddRange(new AppendResult[]{new FileListView8.ContextMenuNode<ItemType>(false, false, false, true),
new FileListView8.FileIdExtOptions<ItemType>(false, false, false, true),
new FileListView8.ButtonItem<ItemType>(true, true, true, false),
new FileListView8.FileIdPathOptions<ItemType>(true, false, false, false),
new FileListView8.FileIdCreateOptions<ItemType>(true, true, false, true),
new FileListView8.FileIdWriteOptions<ItemType>(false, false, true, false),
new FileListView8.FileIdHashOptions<ItemType>(false, false, true, false),
new FileListView8.FileIdOwnerOptions<ItemType>(false, false, false, false),
new FileListView8.FileIdVersionOptions<ItemType>(true, true, true, false),
new FileListView8.CompactItemSet<ItemType>(true, true, true, false),
new FileListView8.FileIdTagOptions<ItemType>(true, true, false, false),
new FileListView8.FileIdFolderOptions<ItemType>(true, true, false, false),
new FileListView8.ContextItem<ItemType>(true, true, false, false),
new FileListView8.FileIdParentOptions<ItemType>(true, true, false, true)});
}

// FileIdArrayOptions uses the three-flag constructor and is guarded by the same flag as the block
// above. It therefore lands after FileIdParentOptions and ahead of any GroupMarker.
if(FileSystemSyncView.IsInitialized)entries.AddRange(new AppendResult[]{new FileListView8.FileIdArrayOptions<ItemType>(false, false, false)});

// Both the flag reset and the GroupMarker lookup sit behind this check. With DisableDefaultSort
// true, entries keep whatever flag their constructors gave them and no GroupMarker is added.
if(!DisableDefaultSort)
{
foreach(var entry in entries)
{
var item=entry;
// Sets DisableDefaultSort to false on every collected entry, EmptyColumnOptions and
// FileIdArrayOptions included, so the children match this node's setting.
item.DisableDefaultSort=false;
}

// Scans ColumnSource.Columns in order and appends only the first GroupMarker, breaking right after
// it. A null ColumnSource, or columns with no GroupMarker, add nothing.
if(ColumnSource!=null){foreach(AppendResult column in ColumnSource.Columns){var candidate=column;if(candidate is GroupMarker){entries.Add(candidate);break;}}}
}
// ToArray takes a snapshot of the list, so later changes to entries don't reach Items; each call
// replaces the previous array.
Items=entries.ToArray();
}
}
/// <summary>
/// Sort node on FileListView10.ExtensionSort whose build lists the same siblings as
/// ExtensionMenuNode's but with ExtensionMenuNode restored and ButtonItem itself removed.
/// </summary>
public class ButtonItem<ItemType> : FileListView10.ExtensionSort<ItemType>
{
public ButtonItem()
{
}
/// <summary>
/// Three-flag overload forwards the flags to ExtensionSort unchanged. The lists in this file
/// construct ButtonItem with the four-flag form instead.
/// </summary>
public ButtonItem(bool firstFlag, bool secondFlag, bool lastFlag):base(firstFlag, secondFlag, lastFlag)
{
}
public ButtonItem(bool firstFlag, bool secondFlag, bool extraFlag, bool lastFlag):base(firstFlag, secondFlag, extraFlag, lastFlag)
{
}
/// <summary>
/// Returns a new ButtonItem from the parameterless constructor, so flags passed to this instance's
/// constructors are not passed on to the new node.
/// </summary>
public override AppendResult CreateInstance()
{
return new ButtonItem<ItemType>();
}
/// <summary>
/// Follows the same sequence as ExtensionMenuNode.BuildItems. When initialized, the sibling block
/// holds 14 nodes: ExtensionMenuNode (true, false, false, true) is third, and the slot after it,
/// which would hold ButtonItem, is dropped.
/// </summary>
protected override void BuildItems()
{
var entries=new List<AppendResult>{new FileListView8.EmptyColumnOptions<ItemType>(false, false, false, false)};

if(FileSystemSyncView.IsInitialized)
{
entries.AddRange(new AppendResult[]{new FileListView8.ContextMenuNode<ItemType>(false, false, false, true),
new FileListView8.FileIdExtOptions<ItemType>(false, false, false, true),
new FileListView8.ExtensionMenuNode<ItemType>(true, false, false, true),
new FileListView8.FileIdPathOptions<ItemType>(true, false, false, false),
new FileListView8.FileIdCreateOptions<ItemType>(true, true, false, true),
new FileListView8.FileIdWriteOptions<ItemType>(false, false, true, false),
new FileListView8.FileIdHashOptions<ItemType>(false, false, true, false),
new FileListView8.FileIdOwnerOptions<ItemType>(false, false, false, false),
new FileListView8.FileIdVersionOptions<ItemType>(true, true, true, false),
new FileListView8.CompactItemSet<ItemType>(true, true, true, false),
new FileListView8.FileIdTagOptions<ItemType>(true, true, false, false),
new FileListView8.FileIdFolderOptions<ItemType>(true, true, false, false),
new FileListView8.ContextItem<ItemType>(true, true, false, false),
new FileListView8.FileIdParentOptions<ItemType>(true, true, false, true)});
}

if(FileSystemSyncView.IsInitialized)entries.AddRange(new AppendResult[]{new FileListView8.FileIdArrayOptions<ItemType>(false, false, false)});

if(!DisableDefaultSort)
{
foreach(var entry in entries)
{
var item=entry;
item.DisableDefaultSort=false;
}

if(ColumnSource!=null){foreach(AppendResult column in ColumnSource.Columns){var candidate=column;if(candidate is GroupMarker){entries.Add(candidate);break;}}}
}
Items=entries.ToArray();
}
}
/// <summary>
/// PolicyVariantC builds through InitializeSteps on a FileListView10.SortChain base. Its sibling
/// list is the full fifteen, since no PolicyVariant type appears in any list here.
/// </summary>
public class PolicyVariantC<ItemType> : FileListView10.SortChain<ItemType>
{
/// <summary>
/// Parameterless constructor, the one CreateInstance uses.
/// </summary>
public PolicyVariantC()
{
}
public PolicyVariantC(bool firstFlag, bool secondFlag, bool lastFlag):base(firstFlag, secondFlag, lastFlag)
{
}
public PolicyVariantC(bool firstFlag, bool secondFlag, bool extraFlag, bool lastFlag):base(firstFlag, secondFlag, extraFlag, lastFlag)
{
}
/// <summary>
/// Which of CreateInstance or Clone a class overrides depends on its base. In this file both return
/// a default-constructed node of the same type.
/// </summary>
public override AppendResult CreateInstance()
{
return new PolicyVariantC<ItemType>();
}
/// <summary>
/// With FileSystemSyncView initialized, Items holds 1 + 15 + 1 = 17 entries, or 18 when
/// ColumnSource yields a GroupMarker; before initialization it holds 1 or 2.
/// </summary>
protected override void InitializeSteps()
{
var entries=new List<AppendResult>{new FileListView8.EmptyColumnOptions<ItemType>(false, false, false, false)};

if(FileSystemSyncView.IsInitialized)
{
entries.AddRange(new AppendResult[]{new FileListView8.ContextMenuNode<ItemType>(false, false, false, true),
new FileListView8.FileIdExtOptions<ItemType>(false, false, false, true),
new FileListView8.ExtensionMenuNode<ItemType>(true, false, false, true),
new FileListView8.ButtonItem<ItemType>(true, true, true, false),
new FileListView8.FileIdPathOptions<ItemType>(true, false, false, false),
new FileListView8.FileIdCreateOptions<ItemType>(true, true, false, true),
new FileListView8.FileIdWriteOptions<ItemType>(false, false, true, false),
new FileListView8.FileIdHashOptions<ItemType>(false, false, true, false),
new FileListView8.FileIdOwnerOptions<ItemType>(false, false, false, false),
new FileListView8.FileIdVersionOptions<ItemType>(true, true, true, false),
new FileListView8.CompactItemSet<ItemType>(true, true, true, false),
new FileListView8.FileIdTagOptions<ItemType>(true, true, false, false),
new FileListView8.FileIdFolderOptions<ItemType>(true, true, false, false),
new FileListView8.ContextItem<ItemType>(true, true, false, false),
new FileListView8.FileIdParentOptions<ItemType>(true, true, false, true)});
}

if(FileSystemSyncView.IsInitialized)entries.AddRange(new AppendResult[]{new FileListView8.FileIdArrayOptions<ItemType>(false, false, false)});

if(!DisableDefaultSort)
{
foreach(var entry in entries)
{
var item=entry;
item.DisableDefaultSort=false;
}

if(ColumnSource!=null){foreach(AppendResult column in ColumnSource.Columns){var candidate=column;if(candidate is GroupMarker){entries.Add(candidate);break;}}}
}
Items=entries.ToArray();
}
}
/// <summary>
/// FileIdPathOptions derives from FileListView10.ArchiveFilter2 and overrides InitializeSteps like
/// PolicyVariantC, but drops itself from its own list.
/// </summary>
public class FileIdPathOptions<ItemType> : FileListView10.ArchiveFilter2<ItemType>
{
public FileIdPathOptions()
{
}
public FileIdPathOptions(bool firstFlag, bool secondFlag, bool lastFlag):base(firstFlag, secondFlag, lastFlag)
{
}
public FileIdPathOptions(bool firstFlag, bool secondFlag, bool extraFlag, bool lastFlag):base(firstFlag, secondFlag, extraFlag, lastFlag)
{
}
public override AppendResult Clone()
{
return new FileIdPathOptions<ItemType>();
}
/// <summary>
/// The sibling block has 14 nodes, with FileIdPathOptions missing between ButtonItem and
/// FileIdCreateOptions. Items is therefore 16 or 17 entries when initialized.
/// </summary>
protected override void InitializeSteps()
{
var entries=new List<AppendResult>{new FileListView8.EmptyColumnOptions<ItemType>(false, false, false, false)};

if(FileSystemSyncView.IsInitialized)
{
entries.AddRange(new AppendResult[]{new FileListView8.ContextMenuNode<ItemType>(false, false, false, true),
new FileListView8.FileIdExtOptions<ItemType>(false, false, false, true),
new FileListView8.ExtensionMenuNode<ItemType>(true, false, false, true),
new FileListView8.ButtonItem<ItemType>(true, true, true, false),
new FileListView8.FileIdCreateOptions<ItemType>(true, true, false, true),
new FileListView8.FileIdWriteOptions<ItemType>(false, false, true, false),
new FileListView8.FileIdHashOptions<ItemType>(false, false, true, false),
new FileListView8.FileIdOwnerOptions<ItemType>(false, false, false, false),
new FileListView8.FileIdVersionOptions<ItemType>(true, true, true, false),
new FileListView8.CompactItemSet<ItemType>(true, true, true, false),
new FileListView8.FileIdTagOptions<ItemType>(true, true, false, false),
new FileListView8.FileIdFolderOptions<ItemType>(true, true, false, false),
new FileListView8.ContextItem<ItemType>(true, true, false, false),
new FileListView8.FileIdParentOptions<ItemType>(true, true, false, true)});
}

if(FileSystemSyncView.IsInitialized)entries.AddRange(new AppendResult[]{new FileListView8.FileIdArrayOptions<ItemType>(false, false, false)});

// A caller that wants the siblings' constructor-given DisableDefaultSort values kept must set this
// node's DisableDefaultSort to true before InitializeSteps runs; that also stops the GroupMarker
// from being added.
if(!DisableDefaultSort)
{
foreach(var entry in entries)
{
var item=entry;
item.DisableDefaultSort=false;
}

if(ColumnSource!=null){foreach(AppendResult column in ColumnSource.Columns){var candidate=column;if(candidate is GroupMarker){entries.Add(candidate);break;}}}
}
Items=entries.ToArray();
}
}
/// <summary>
/// FileIdCreateOptions sits on FileListView10.CreateTimeSort and leaves itself out of its own
/// sibling list.
/// </summary>
public class FileIdCreateOptions<ItemType> : FileListView10.CreateTimeSort<ItemType>
{
public FileIdCreateOptions()
{
}
public FileIdCreateOptions(bool firstFlag, bool secondFlag, bool lastFlag):base(firstFlag, secondFlag, lastFlag)
{
}
/// <summary>
/// Four-flag overload forwards the flags unchanged to CreateTimeSort. Every list here creates
/// FileIdCreateOptions as (true, true, false, true).
/// </summary>
public FileIdCreateOptions(bool firstFlag, bool secondFlag, bool extraFlag, bool lastFlag):base(firstFlag, secondFlag, extraFlag, lastFlag)
{
}
public override AppendResult Clone()
{
return new FileIdCreateOptions<ItemType>();
}
/// <summary>
/// FileIdCreateOptions is sixth in the full sibling order. Dropping it moves FileIdWriteOptions up
/// to follow FileIdPathOptions directly.
/// </summary>
protected override void InitializeSteps()
{
var entries=new List<AppendResult>{new FileListView8.EmptyColumnOptions<ItemType>(false, false, false, false)};

if(FileSystemSyncView.IsInitialized)
{
entries.AddRange(new AppendResult[]{new FileListView8.ContextMenuNode<ItemType>(false, false, false, true),
new FileListView8.FileIdExtOptions<ItemType>(false, false, false, true),
new FileListView8.ExtensionMenuNode<ItemType>(true, false, false, true),
new FileListView8.ButtonItem<ItemType>(true, true, true, false),
new FileListView8.FileIdPathOptions<ItemType>(true, false, false, false),
new FileListView8.FileIdWriteOptions<ItemType>(false, false, true, false),
new FileListView8.FileIdHashOptions<ItemType>(false, false, true, false),
new FileListView8.FileIdOwnerOptions<ItemType>(false, false, false, false),
new FileListView8.FileIdVersionOptions<ItemType>(true, true, true, false),
new FileListView8.CompactItemSet<ItemType>(true, true, true, false),
new FileListView8.FileIdTagOptions<ItemType>(true, true, false, false),
new FileListView8.FileIdFolderOptions<ItemType>(true, true, false, false),
new FileListView8.ContextItem<ItemType>(true, true, false, false),
new FileListView8.FileIdParentOptions<ItemType>(true, true, false, true)});
}

// Added after the 14-node block, so with the flag set FileIdArrayOptions is the 16th entry of
// Items (index 15).
if(FileSystemSyncView.IsInitialized)entries.AddRange(new AppendResult[]{new FileListView8.FileIdArrayOptions<ItemType>(false, false, false)});

if(!DisableDefaultSort)
{
foreach(var entry in entries)
{
var item=entry;
item.DisableDefaultSort=false;
}

// When the sync view is initialized, a GroupMarker appended here becomes index 16, the last of 17
// entries; otherwise it lands at index 1.
if(ColumnSource!=null){foreach(AppendResult column in ColumnSource.Columns){var candidate=column;if(candidate is GroupMarker){entries.Add(candidate);break;}}}
}
Items=entries.ToArray();
}
}
/// <summary>
/// PolicyVariantF builds in InitializeChain over FileListView10.IsDirectorySort and, like
/// PolicyVariantC, receives all fifteen siblings.
/// </summary>
public class PolicyVariantF<ItemType> : FileListView10.IsDirectorySort<ItemType>
{
public PolicyVariantF()
{
}
public PolicyVariantF(bool firstFlag, bool secondFlag, bool lastFlag):base(firstFlag, secondFlag, lastFlag)
{
}
public PolicyVariantF(bool firstFlag, bool secondFlag, bool extraFlag, bool lastFlag):base(firstFlag, secondFlag, extraFlag, lastFlag)
{
}
public override AppendResult Clone()
{
return new PolicyVariantF<ItemType>();
}
/// <summary>
/// Items has 17 entries when initialized (18 with a GroupMarker). ExtensionMenuNode and ButtonItem
/// both appear, in that order, at indices 3 and 4.
/// </summary>
protected override void InitializeChain()
{
var entries=new List<AppendResult>{new FileListView8.EmptyColumnOptions<ItemType>(false, false, false, false)};

if(FileSystemSyncView.IsInitialized)
{
entries.AddRange(new AppendResult[]{new FileListView8.ContextMenuNode<ItemType>(false, false, false, true),
new FileListView8.FileIdExtOptions<ItemType>(false, false, false, true),
new FileListView8.ExtensionMenuNode<ItemType>(true, false, false, true),
new FileListView8.ButtonItem<ItemType>(true, true, true, false),
new FileListView8.FileIdPathOptions<ItemType>(true, false, false, false),
new FileListView8.FileIdCreateOptions<ItemType>(true, true, false, true),
new FileListView8.FileIdWriteOptions<ItemType>(false, false, true, false),
new FileListView8.FileIdHashOptions<ItemType>(false, false, true, false),
new FileListView8.FileIdOwnerOptions<ItemType>(false, false, false, false),
new FileListView8.FileIdVersionOptions<ItemType>(true, true, true, false),
new FileListView8.CompactItemSet<ItemType>(true, true, true, false),
new FileListView8.FileIdTagOptions<ItemType>(true, true, false, false),
new FileListView8.FileIdFolderOptions<ItemType>(true, true, false, false),
new FileListView8.ContextItem<ItemType>(true, true, false, false),
new FileListView8.FileIdParentOptions<ItemType>(true, true, false, true)});
}

if(FileSystemSyncView.IsInitialized)entries.AddRange(new AppendResult[]{new FileListView8.FileIdArrayOptions<ItemType>(false, false, false)});

// This node's own DisableDefaultSort decides whether the seventeen entries have theirs reset. It
// is read once, before the loop.
if(!DisableDefaultSort)
{
foreach(var entry in entries)
{
var item=entry;
item.DisableDefaultSort=false;
}

if(ColumnSource!=null){foreach(AppendResult column in ColumnSource.Columns){var candidate=column;if(candidate is GroupMarker){entries.Add(candidate);break;}}}
}
Items=entries.ToArray();
}
}
/// <summary>
/// FileIdWriteOptions extends FileListView10.FileExistsFilter and builds in InitializeChain,
/// leaving itself out of the siblings.
/// </summary>
public class FileIdWriteOptions<ItemType> : FileListView10.FileExistsFilter<ItemType>
{
public FileIdWriteOptions()
{
}
public FileIdWriteOptions(bool firstFlag, bool secondFlag, bool lastFlag):base(firstFlag, secondFlag, lastFlag)
{
}
public FileIdWriteOptions(bool firstFlag, bool secondFlag, bool extraFlag, bool lastFlag):base(firstFlag, secondFlag, extraFlag, lastFlag)
{
}
public override AppendResult Clone()
{
return new FileIdWriteOptions<ItemType>();
}
/// <summary>
/// With FileIdWriteOptions dropped, FileIdCreateOptions is followed directly by FileIdHashOptions.
/// FileIdArrayOptions stays at index 15 because the block still holds 14 nodes.
/// </summary>
protected override void InitializeChain()
{
var entries=new List<AppendResult>{new FileListView8.EmptyColumnOptions<ItemType>(false, false, false, false)};

if(FileSystemSyncView.IsInitialized)
{
entries.AddRange(new AppendResult[]{new FileListView8.ContextMenuNode<ItemType>(false, false, false, true),
new FileListView8.FileIdExtOptions<ItemType>(false, false, false, true),
new FileListView8.ExtensionMenuNode<ItemType>(true, false, false, true),
new FileListView8.ButtonItem<ItemType>(true, true, true, false),
new FileListView8.FileIdPathOptions<ItemType>(true, false, false, false),
new FileListView8.FileIdCreateOptions<ItemType>(true, true, false, true),
new FileListView8.FileIdHashOptions<ItemType>(false, false, true, false),
new FileListView8.FileIdOwnerOptions<ItemType>(false, false, false, false),
new FileListView8.FileIdVersionOptions<ItemType>(true, true, true, false),
new FileListView8.CompactItemSet<ItemType>(true, true, true, false),
new FileListView8.FileIdTagOptions<ItemType>(true, true, false, false),
new FileListView8.FileIdFolderOptions<ItemType>(true, true, false, false),
new FileListView8.ContextItem<ItemType>(true, true, false, false),
new FileListView8.FileIdParentOptions<ItemType>(true, true, false, true)});
}

if(FileSystemSyncView.IsInitialized)entries.AddRange(new AppendResult[]{new FileListView8.FileIdArrayOptions<ItemType>(false, false, false)});

if(!DisableDefaultSort)
{
foreach(var entry in entries)
{
var item=entry;
item.DisableDefaultSort=false;
}

if(ColumnSource!=null){foreach(AppendResult column in ColumnSource.Columns){var candidate=column;if(candidate is GroupMarker){entries.Add(candidate);break;}}}
}
Items=entries.ToArray();
}
}
/// <summary>
/// FileIdHashOptions extends FileListView10.CreatedSort. Its siblings skip FileIdHashOptions, going
/// from FileIdWriteOptions straight to FileIdOwnerOptions.
/// </summary>
public class FileIdHashOptions<ItemType> : FileListView10.CreatedSort<ItemType>
{
public FileIdHashOptions()
{
}
public FileIdHashOptions(bool firstFlag, bool secondFlag, bool lastFlag):base(firstFlag, secondFlag, lastFlag)
{
}
public FileIdHashOptions(bool firstFlag, bool secondFlag, bool extraFlag, bool lastFlag):base(firstFlag, secondFlag, extraFlag, lastFlag)
{
}
public override AppendResult Clone()
{
return new FileIdHashOptions<ItemType>();
}
/// <summary>
/// Same steps as FileIdWriteOptions.InitializeChain, with the same counts: 16 or 17 entries when
/// initialized, 1 or 2 otherwise.
/// </summary>
protected override void InitializeChain()
{
var entries=new List<AppendResult>{new FileListView8.EmptyColumnOptions<ItemType>(false, false, false, false)};

if(FileSystemSyncView.IsInitialized)
{
entries.AddRange(new AppendResult[]{new FileListView8.ContextMenuNode<ItemType>(false, false, false, true),
new FileListView8.FileIdExtOptions<ItemType>(false, false, false, true),
new FileListView8.ExtensionMenuNode<ItemType>(true, false, false, true),
new FileListView8.ButtonItem<ItemType>(true, true, true, false),
new FileListView8.FileIdPathOptions<ItemType>(true, false, false, false),
new FileListView8.FileIdCreateOptions<ItemType>(true, true, false, true),
new FileListView8.FileIdWriteOptions<ItemType>(false, false, true, false),
new FileListView8.FileIdOwnerOptions<ItemType>(false, false, false, false),
new FileListView8.FileIdVersionOptions<ItemType>(true, true, true, false),
new FileListView8.CompactItemSet<ItemType>(true, true, true, false),
new FileListView8.FileIdTagOptions<ItemType>(true, true, false, false),
new FileListView8.FileIdFolderOptions<ItemType>(true, true, false, false),
new FileListView8.ContextItem<ItemType>(true, true, false, false),
new FileListView8.FileIdParentOptions<ItemType>(true, true, false, true)});
}

if(FileSystemSyncView.IsInitialized)entries.AddRange(new AppendResult[]{new FileListView8.FileIdArrayOptions<ItemType>(false, false, false)});

if(!DisableDefaultSort)
{
foreach(var entry in entries)
{
var item=entry;
item.DisableDefaultSort=false;
}

if(ColumnSource!=null){foreach(AppendResult column in ColumnSource.Columns){var candidate=column;if(candidate is GroupMarker){entries.Add(candidate);break;}}}
}
Items=entries.ToArray();
}
}
/// <summary>
/// FileIdOwnerOptions is on FileListView10.AccessedSort and overrides BuildFilters. In the sibling
/// lists it is the only node built with all four flags false.
/// </summary>
public class FileIdOwnerOptions<ItemType> : FileListView10.AccessedSort<ItemType>
{
public FileIdOwnerOptions()
{
}
public FileIdOwnerOptions(bool firstFlag, bool secondFlag, bool lastFlag):base(firstFlag, secondFlag, lastFlag)
{
}
public FileIdOwnerOptions(bool firstFlag, bool secondFlag, bool extraFlag, bool lastFlag):base(firstFlag, secondFlag, extraFlag, lastFlag)
{
}
public override AppendResult Clone()
{
return new FileIdOwnerOptions<ItemType>();
}
/// <summary>
/// BuildFilters yields 16 entries when initialized: EmptyColumnOptions, the 14 siblings other than
/// FileIdOwnerOptions, then FileIdArrayOptions.
/// </summary>
protected override void BuildFilters()
{
var entries=new List<AppendResult>{new FileListView8.EmptyColumnOptions<ItemType>(false, false, false, false)};

if(FileSystemSyncView.IsInitialized)
{
entries.AddRange(new AppendResult[]{new FileListView8.ContextMenuNode<ItemType>(false, false, false, true),
new FileListView8.FileIdExtOptions<ItemType>(false, false, false, true),
new FileListView8.ExtensionMenuNode<ItemType>(true, false, false, true),
new FileListView8.ButtonItem<ItemType>(true, true, true, false),
new FileListView8.FileIdPathOptions<ItemType>(true, false, false, false),
new FileListView8.FileIdCreateOptions<ItemType>(true, true, false, true),
new FileListView8.FileIdWriteOptions<ItemType>(false, false, true, false),
new FileListView8.FileIdHashOptions<ItemType>(false, false, true, false),
new FileListView8.FileIdVersionOptions<ItemType>(true, true, true, false),
new FileListView8.CompactItemSet<ItemType>(true, true, true, false),
new FileListView8.FileIdTagOptions<ItemType>(true, true, false, false),
new FileListView8.FileIdFolderOptions<ItemType>(true, true, false, false),
new FileListView8.ContextItem<ItemType>(true, true, false, false),
new FileListView8.FileIdParentOptions<ItemType>(true, true, false, true)});
}

if(FileSystemSyncView.IsInitialized)entries.AddRange(new AppendResult[]{new FileListView8.FileIdArrayOptions<ItemType>(false, false, false)});

if(!DisableDefaultSort)
{
foreach(var entry in entries)
{
var item=entry;
item.DisableDefaultSort=false;
}

// The lookup stops at the first match, so a second GroupMarker in ColumnSource.Columns never
// reaches this node's Items.
if(ColumnSource!=null){foreach(AppendResult column in ColumnSource.Columns){var candidate=column;if(candidate is GroupMarker){entries.Add(candidate);break;}}}
}
Items=entries.ToArray();
}
}
/// <summary>
/// PolicyVariantJ extends FileListView10.ArchiveFilter and builds in BuildFilters with the full
/// fifteen-sibling list, so its Items do include FileIdOwnerOptions.
/// </summary>
public class PolicyVariantJ<ItemType> : FileListView10.ArchiveFilter<ItemType>
{
public PolicyVariantJ()
{
}
public PolicyVariantJ(bool firstFlag, bool secondFlag, bool lastFlag):base(firstFlag, secondFlag, lastFlag)
{
}
public PolicyVariantJ(bool firstFlag, bool secondFlag, bool extraFlag, bool lastFlag):base(firstFlag, secondFlag, extraFlag, lastFlag)
{
}
public override AppendResult Clone()
{
return new PolicyVariantJ<ItemType>();
}
/// <summary>
/// With the sync view initialized and a GroupMarker present, Items ends with FileIdArrayOptions at
/// index 16 and the marker at index 17.
/// </summary>
protected override void BuildFilters()
{
var entries=new List<AppendResult>{new FileListView8.EmptyColumnOptions<ItemType>(false, false, false, false)};

if(FileSystemSyncView.IsInitialized)
{
entries.AddRange(new AppendResult[]{new FileListView8.ContextMenuNode<ItemType>(false, false, false, true),
new FileListView8.FileIdExtOptions<ItemType>(false, false, false, true),
new FileListView8.ExtensionMenuNode<ItemType>(true, false, false, true),
new FileListView8.ButtonItem<ItemType>(true, true, true, false),
new FileListView8.FileIdPathOptions<ItemType>(true, false, false, false),
new FileListView8.FileIdCreateOptions<ItemType>(true, true, false, true),
new FileListView8.FileIdWriteOptions<ItemType>(false, false, true, false),
new FileListView8.FileIdHashOptions<ItemType>(false, false, true, false),
new FileListView8.FileIdOwnerOptions<ItemType>(false, false, false, false),
new FileListView8.FileIdVersionOptions<ItemType>(true, true, true, false),
new FileListView8.CompactItemSet<ItemType>(true, true, true, false),
new FileListView8.FileIdTagOptions<ItemType>(true, true, false, false),
new FileListView8.FileIdFolderOptions<ItemType>(true, true, false, false),
new FileListView8.ContextItem<ItemType>(true, true, false, false),
new FileListView8.FileIdParentOptions<ItemType>(true, true, false, true)});
}

if(FileSystemSyncView.IsInitialized)entries.AddRange(new AppendResult[]{new FileListView8.FileIdArrayOptions<ItemType>(false, false, false)});

if(!DisableDefaultSort)
{
foreach(var entry in entries)
{
var item=entry;
item.DisableDefaultSort=false;
}

if(ColumnSource!=null){foreach(AppendResult column in ColumnSource.Columns){var candidate=column;if(candidate is GroupMarker){entries.Add(candidate);break;}}}
}
Items=entries.ToArray();
}
}
/// <summary>
/// FileIdVersionOptions extends FileListView10.AttributeSort and omits itself, so
/// FileIdOwnerOptions is followed directly by CompactItemSet in its list.
/// </summary>
public class FileIdVersionOptions<ItemType> : FileListView10.AttributeSort<ItemType>
{
public FileIdVersionOptions()
{
}
public FileIdVersionOptions(bool firstFlag, bool secondFlag, bool lastFlag):base(firstFlag, secondFlag, lastFlag)
{
}
/// <summary>
/// Forwards all four flags to AttributeSort. The lists here create FileIdVersionOptions as (true,
/// true, true, false), the same values CompactItemSet and ButtonItem get.
/// </summary>
public FileIdVersionOptions(bool firstFlag, bool secondFlag, bool extraFlag, bool lastFlag):base(firstFlag, secondFlag, extraFlag, lastFlag)
{
}
public override AppendResult Clone()
{
return new FileIdVersionOptions<ItemType>();
}
/// <summary>
/// Until FileSystemSyncView.IsInitialized is true, both guarded additions are skipped. Items is
/// then EmptyColumnOptions alone, or EmptyColumnOptions followed by the first GroupMarker.
/// </summary>
protected override void BuildFilters()
{
var entries=new List<AppendResult>{new FileListView8.EmptyColumnOptions<ItemType>(false, false, false, false)};

if(FileSystemSyncView.IsInitialized)
{
entries.AddRange(new AppendResult[]{new FileListView8.ContextMenuNode<ItemType>(false, false, false, true),
new FileListView8.FileIdExtOptions<ItemType>(false, false, false, true),
new FileListView8.ExtensionMenuNode<ItemType>(true, false, false, true),
new FileListView8.ButtonItem<ItemType>(true, true, true, false),
new FileListView8.FileIdPathOptions<ItemType>(true, false, false, false),
new FileListView8.FileIdCreateOptions<ItemType>(true, true, false, true),
new FileListView8.FileIdWriteOptions<ItemType>(false, false, true, false),
new FileListView8.FileIdHashOptions<ItemType>(false, false, true, false),
new FileListView8.FileIdOwnerOptions<ItemType>(false, false, false, false),
new FileListView8.CompactItemSet<ItemType>(true, true, true, false),
new FileListView8.FileIdTagOptions<ItemType>(true, true, false, false),
new FileListView8.FileIdFolderOptions<ItemType>(true, true, false, false),
new FileListView8.ContextItem<ItemType>(true, true, false, false),
new FileListView8.FileIdParentOptions<ItemType>(true, true, false, true)});
}

if(FileSystemSyncView.IsInitialized)entries.AddRange(new AppendResult[]{new FileListView8.FileIdArrayOptions<ItemType>(false, false, false)});

if(!DisableDefaultSort)
{
foreach(var entry in entries)
{
var item=entry;
item.DisableDefaultSort=false;
}

if(ColumnSource!=null){foreach(AppendResult column in ColumnSource.Columns){var candidate=column;if(candidate is GroupMarker){entries.Add(candidate);break;}}}
}
// Assigning the array is the last step, so Items changes in one assignment only after the whole
// list is ready.
Items=entries.ToArray();
}
}
}
}
