namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Collections.Concurrent;
	using System.Collections.Generic;
	using System.Data.Linq;

	// The handler types that the DataContext's static events and CompiledQuery fields name and that stood nowhere,
	// written in the shape of their Raise/Merge callers (entity types by table slot, see TableMap.cs).
	public delegate void EntityHandler01(EntityItem01 entity);
	public delegate void EntityHandler02(EntityItem02 entity);
	public delegate void EntityHandler03(TagRecord entity);
	public delegate void EntityHandler04(Audit entity);
	public delegate void EntityHandler05(ChangeItem17 entity);
	public delegate void EntityHandler06(EntityItem05 entity);
	public delegate void EntityHandler07(EntityItem06 entity);
	public delegate void EntityHandler08(DocumentRecord entity);
	public delegate void EntityHandler09(ChangeItem12 entity);
	public delegate void EntityHandler10(Document2 entity);
	public delegate void EntityHandler11(EntityItem08 entity);
	public delegate void EntityHandler12(EntityItem09 entity);
	public delegate void EntityHandler13(EntityItem10 entity);
	public delegate void EntityHandler14(ChangeItem14 entity);
	public delegate void EntityHandler15(Drive entity);
	public delegate void EntityHandler16(EntityItem12 entity);
	public delegate void EntityHandler17(EntityItem13 entity);
	public delegate void EntityHandler18(EntityItem14 entity);
	public delegate void EntityHandler19(EntityItem15 entity);
	public delegate void EntityHandler20(EntityItem16 entity);
	public delegate void EntityHandler21(ChangeItem13 entity);
	public delegate void EntityHandler22(ChildRecordSeven entity);
	public delegate void EntityHandler23(EntityItem18 entity);
	public delegate void EntityHandler24(FolderRoot2 entity);
	public delegate void EntityHandler25(LockRecord entity);
	public delegate void EntityHandler26(ChangeItem23 entity);
	public delegate void BatchHandler01(ChangeSender sender, List<DocumentRecord> items, string commandText);
	public delegate void BatchHandler02(ChangeSender sender, List<ChangeItem04> items, string commandText);
	public delegate void BatchHandler03(ChangeSender sender, List<ChangeItem05> items, string commandText);
	public delegate void BatchHandler04(ChangeSender sender, List<BlockRecord> items, string commandText);
	public delegate void BatchHandler05(ChangeSender sender, List<ChangeItem09> items, string commandText);
	public delegate void BatchHandler06(ChangeSender sender, List<ChangeItem10> items, string commandText);
	public delegate void BatchHandler07(ChangeSender sender, List<ChangeItem11> items, string commandText);
	public delegate void BatchHandler08(ChangeSender sender, List<ChangeItem12> items, string commandText);
	public delegate void BatchHandler09(ChangeSender sender, List<ChangeItem02> items, string commandText);
	public delegate void BatchHandler10(ChangeSender sender, List<ChangeItem13> items, string commandText);
	public delegate void BatchHandler11(ChangeSender sender, List<EntityItem05> items, string commandText);
	public delegate void BatchHandler12(ChangeSender sender, List<ChangeItem16> items, string commandText);
	public delegate void BatchHandler13(ChangeSender sender, List<ChangeItem17> items, string commandText);
	public delegate void BatchHandler14(ChangeSender sender, List<ChangeItem18> items, string commandText);
	public delegate void BatchHandler15(ChangeSender sender, List<ChangeItem21> items, string commandText);
	public delegate void BatchHandler16(ChangeSender sender, List<Cache> items, string commandText);
	public delegate void BatchHandler17(ChangeSender sender, List<ChangeItem01> items, string commandText);
	public delegate void BatchHandler18(ChangeSender sender, List<ChangeItem23> items, string commandText);
	public delegate void BatchHandler19(ChangeSender sender, List<Document2> items, string commandText);
	public delegate void BatchHandler20(ChangeSender sender, List<ChangeItem15> items, string commandText);
	public delegate void BatchHandler21(ChangeSender sender, List<ChangeItem26> items, string commandText);
	public delegate void BatchHandler22(ChangeSender sender, List<ChangeItem27> items, string commandText);
	public delegate void BatchHandler23(ChangeSender sender, List<EntityItem15> items, string commandText);
	public delegate void RefBatchHandler01(ChangeSender sender, ref List<ChangeItem01> items, string commandText);
	public delegate void RefBatchHandler02(ChangeSender sender, ref List<ChangeItem02> items, string commandText);
	public delegate void RefBatchHandler03(ChangeSender sender, ref List<ChangeItem06> items, string commandText);
	public delegate void RefBatchHandler04(ChangeSender sender, ref List<ChangeItem07> items, string commandText);
	public delegate void RefBatchHandler05(ChangeSender sender, ref List<ChangeItem14> items, string commandText);
	public delegate void RefBatchHandler06(ChangeSender sender, ref List<ChangeItem15> items, string commandText);
	public delegate void RefBatchHandler07(ChangeSender sender, ref List<ChangeItem20> items, string commandText);
	public delegate void RefBatchHandler08(ChangeSender sender, ref List<ChangeItem24> items, string commandText);
	public delegate void RefBatchHandler09(ChangeSender sender, ref List<ChangeItem25> items, string commandText);
	public delegate void RefBatchHandler10(ChangeSender sender, ref List<ChangeItem28> items, string commandText);
	public delegate void RefBatchHandler11(ChangeSender sender, ref List<ChangeItem29> items, string commandText);
	public delegate void BagChangeHandler(ConcurrentBag<EntityItem01> entities, List<EntityItem01> changes, ref HandlingResult handlingState);
	public delegate void TableChangeHandler(Table<Policy> entities, List<Policy> changes, ref HandlingResult handlingState);
}
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	// The static load filters of Folder, FolderEntry and SecurityDomain2: false keeps the related rows out.
	public delegate bool OnFolderRelationFiltering(Folder entity);
	public delegate bool FolderEntryFilter(FolderEntry entity);
	public delegate bool FileNodeFilter(FolderEntry entity);
	public delegate bool ItemPredicate(SecurityDomain2 entity);
	public delegate bool DomainFilter(SecurityDomain2 entity);
}
