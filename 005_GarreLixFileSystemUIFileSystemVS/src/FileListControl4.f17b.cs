using System.Collections.Generic;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListControl4
	{
		private List<FileNode> sourceNodes = null;

		/// <summary>
		/// Builds the security storages' column nodes, as FolderPager and FolderLinkView build theirs: each
		/// filter stage is paired with the column that sorts on the member the stage orders by (the stages read
		/// RecordEntry, the storage record with the columns). The key node (the stage on StoreID with the
		/// StoreID column) is kept out of the list; the others are filtered after the key, in table order;
		/// the account system and application context columns, which sort through the storage's links, take
		/// the two stages that append the key nodes' sorts (PassThroughQuery, FilteredQuery). With
		/// includeCurrentTable the CurrentTable column is added too; no stage of the view pages it, so its
		/// node has no query (our choice).
		/// </summary>
		public void LoadSources(bool includeCurrentTable = false)
		{
			sourceNodes = new List<FileNode>();
			List<FileNode> keyNodes = new List<FileNode>();
			string[] key = new string[] { "StoreID" };
			keyNodes.Add(new FileNode(new NameSortQuery<RecordEntry>(new string[0]), new PlainSortColumn<RecordEntry>(false, false, false), 0));
			sourceNodes.Add(new FileNode(new FlagSortQuery2<RecordEntry>(key), new AllocationFailedOrder<RecordEntry>(true, false, false), 2));
			sourceNodes.Add(new FileNode(new SecondFlagSortQuery2<RecordEntry>(key), new CompositeColumn<RecordEntry>(true, false, false), 3));
			sourceNodes.Add(new FileNode(new ThirdFlagSortQuery<RecordEntry>(key), new ReadOnlyFlagOrder<RecordEntry>(true, false, false), 4));
			sourceNodes.Add(new FileNode(new FirstKeyQuery<RecordEntry>(key), new SortByAccess<RecordEntry>(true, false, false), 5));
			sourceNodes.Add(new FileNode(new SecondKeyQuery<RecordEntry>(key), new CreatedDateOrder<RecordEntry>(true, false, false), 6));
			sourceNodes.Add(new FileNode(new ThirdKeyQuery<RecordEntry>(key), new ModifiedDateOrder<RecordEntry>(true, false, false), 7));
			sourceNodes.Add(new FileNode(new FourthKeyQuery<RecordEntry>(key), new FlaggedSortColumn<RecordEntry>(true, false, false), 8));
			sourceNodes.Add(new FileNode(new NameSortQuery2<RecordEntry>(key), new PlainSortColumnB<RecordEntry>(true, false, false), 9));
			sourceNodes.Add(new FileNode(new FlagSortQuery<RecordEntry>(key), new FilterByNameStage<RecordEntry>(true, false, false), 10));
			sourceNodes.Add(new FileNode(new SecondFlagSortQuery<RecordEntry>(key), new FilterByTypeStage<RecordEntry>(true, false, false), 11));
			sourceNodes.Add(new FileNode(new CopyQuery<RecordEntry>(key), new FilterByStatusStage<RecordEntry>(true, false, false), 12));
			sourceNodes.Add(new FileNode(new SecondarySortQuery<RecordEntry>(key), new CompositeSortColumn<RecordEntry>(true, false, false), 13));
			sourceNodes.Add(new FileNode(new TertiarySortQuery<RecordEntry>(key), new FilterBySizeStage<RecordEntry>(true, false, false), 14));
			sourceNodes.Add(new FileNode(new PassThroughQuery<RecordEntry>(keyNodes.ToArray()), new AccountSystemRefColumn<RecordEntry>(false, false, false), 15));
			sourceNodes.Add(new FileNode(new FilteredQuery<RecordEntry>(keyNodes.ToArray()), new ApplContextRefColumn<RecordEntry>(false, false, false), 16));
			if (includeCurrentTable)
				sourceNodes.Add(new FileNode(null, new CurrentTableColumn<RecordEntry>(), 17));
		}
	}
}
