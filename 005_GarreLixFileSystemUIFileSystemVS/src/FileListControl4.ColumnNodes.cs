using System.Collections.Generic;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListControl4
	{
		private List<FileNode> nodes = new List<FileNode>();

		/// <summary>
		/// Builds the column nodes over the security storages (RecordEntry): the columns of the view's stage lists
		/// in their order and with their flags (StoreID first, then AllocationFailed ... TempFilePath, and once the
		/// sync view is initialized the two reference columns), each paired with the filter stage that orders by the
		/// column's member (StoreID by EntryName, the flags by Flag/SecondFlag/ThirdFlag, StorePath, StoreRoot and
		/// TempFilePath by the three sort texts); the reference columns resolve through the key node. With
		/// includeCurrentTable the current-table node follows, our choice through PassThroughQuery as well.
		/// </summary>
		public void LoadSources(bool includeCurrentTable = false)
		{
			nodes = new List<FileNode>();
			List<FileNode> keyNodes = new List<FileNode>();
			string[] key = new string[] { "StoreID" };
			FileNode node = new FileNode(new NameSortQuery<RecordEntry>(new string[0]), new PlainSortColumn<RecordEntry>(false, false, false, false), 0);
			nodes.Add(node);
			keyNodes.Add(node);
			nodes.Add(new FileNode(new FlagSortQuery2<RecordEntry>(key), new AllocationFailedOrder<RecordEntry>(false, false, true, false), 1));
			nodes.Add(new FileNode(new SecondFlagSortQuery2<RecordEntry>(key), new CompositeColumn<RecordEntry>(false, false, true, false), 2));
			nodes.Add(new FileNode(new ThirdFlagSortQuery<RecordEntry>(key), new ReadOnlyFlagOrder<RecordEntry>(false, false, true, false), 3));
			nodes.Add(new FileNode(new FirstKeyQuery<RecordEntry>(key), new SortByAccess<RecordEntry>(false, false, false, false), 4));
			nodes.Add(new FileNode(new SecondKeyQuery<RecordEntry>(key), new CreatedDateOrder<RecordEntry>(false, false, false, false), 5));
			nodes.Add(new FileNode(new ThirdKeyQuery<RecordEntry>(key), new ModifiedDateOrder<RecordEntry>(false, false, false, false), 6));
			nodes.Add(new FileNode(new FourthKeyQuery<RecordEntry>(key), new FlaggedSortColumn<RecordEntry>(false, false, false, false), 7));
			nodes.Add(new FileNode(new NameSortQuery2<RecordEntry>(key), new PlainSortColumnB<RecordEntry>(false, false, false, false), 8));
			nodes.Add(new FileNode(new FlagSortQuery<RecordEntry>(key), new FilterByNameStage<RecordEntry>(true, true, true, false), 9));
			nodes.Add(new FileNode(new SecondFlagSortQuery<RecordEntry>(key), new FilterByTypeStage<RecordEntry>(true, true, true, false), 10));
			nodes.Add(new FileNode(new CopyQuery<RecordEntry>(key), new FilterByStatusStage<RecordEntry>(true, false, false, false), 11));
			nodes.Add(new FileNode(new SecondarySortQuery<RecordEntry>(key), new CompositeSortColumn<RecordEntry>(true, false, false, false), 12));
			nodes.Add(new FileNode(new TertiarySortQuery<RecordEntry>(key), new FilterBySizeStage<RecordEntry>(true, false, false, false), 13));
			if (FileSystemSyncView.IsInitialized)
			{
				nodes.Add(new FileNode(new PassThroughQuery<RecordEntry>(keyNodes.ToArray()), new AccountSystemRefColumn<RecordEntry>(false, false, false), 14));
				nodes.Add(new FileNode(new FilteredQuery<RecordEntry>(keyNodes.ToArray()), new ApplContextRefColumn<RecordEntry>(false, false, false), 15));
			}
			if (includeCurrentTable)
				nodes.Add(new FileNode(new PassThroughQuery<RecordEntry>(keyNodes.ToArray()), new CurrentTableColumn<RecordEntry>(), nodes.Count));
		}
	}
}
