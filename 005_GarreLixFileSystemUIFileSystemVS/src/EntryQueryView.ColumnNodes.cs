using System.Collections.Generic;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class EntryQueryView
	{
		private List<FileNode> nodes = new List<FileNode>();

		/// <summary>
		/// Builds the column nodes over the entries (DataSource): the columns the view's column steps list (EntryID,
		/// DisplayLabel, DisplayOrder, LastVisit, Score, TimeOfStay, TotalBytes, with the flags those lists give them),
		/// each paired with the source that orders by that column's member (EntryID by Key, DisplayLabel by Code); once
		/// the sync view is initialized, the four reference columns, each through a source that resolves it over the
		/// key node, and with includeCurrentTable the current-table node. Our choice: the reference columns take the
		/// key-node sources in file order (PrimaryRecordQuery, SecondaryRecordQuery, ArchivedRecordQuery), the
		/// current table ProjectionQuery.
		/// </summary>
		public void InitializeColumns(bool includeCurrentTable = false)
		{
			nodes = new List<FileNode>();
			List<FileNode> keyNodes = new List<FileNode>();
			FileNode node = new FileNode(new AscendingNameSource<DataSource>(new string[0]), new EntryIdSort<DataSource>(false, false, false, false), 0);
			nodes.Add(node);
			keyNodes.Add(node);
			nodes.Add(new FileNode(new DescendingCodeSource<DataSource>(new string[] { "EntryID" }), new DescendingSortColumn<DataSource>(false, false, false, false), 1));
			nodes.Add(new FileNode(new IdSortedQuery<DataSource>(new string[] { "EntryID" }), new ColumnSortStepTwo<DataSource>(false, false, false, false), 2));
			nodes.Add(new FileNode(new ModifiedSortedQuery<DataSource>(new string[] { "EntryID" }), new ColumnSortStepThree<DataSource>(true, true, false, false), 3));
			nodes.Add(new FileNode(new ScoreSortQuery<DataSource>(new string[] { "EntryID" }), new ColumnSortStepFour<DataSource>(true, true, false, false), 4));
			nodes.Add(new FileNode(new LongSortQuery<DataSource>(new string[] { "EntryID" }), new ColumnSortStepFive<DataSource>(true, true, false, false), 5));
			nodes.Add(new FileNode(new SecondarySortQuery<DataSource>(new string[] { "EntryID" }), new ColumnSortStepSix<DataSource>(true, true, false, false), 6));
			if (FileSystemSyncView.IsInitialized)
			{
				nodes.Add(new FileNode(new PrimaryRecordQuery<DataSource>(keyNodes.ToArray()), new EntryCategoryRef<DataSource>(true, false, false), 7));
				nodes.Add(new FileNode(new SecondaryRecordQuery<DataSource>(keyNodes.ToArray()), new FileSysTypeRef<DataSource>(true, false, false), 8));
				nodes.Add(new FileNode(new ArchivedRecordQuery<DataSource>(keyNodes.ToArray()), new ExtensionSortColumn<DataSource>(true, false, false), 9));
				nodes.Add(new FileNode(new ProjectionQuery<DataSource>(keyNodes.ToArray()), new OptionalSortStepFour<DataSource>(true, false, false), 10));
			}
			if (includeCurrentTable)
				nodes.Add(new FileNode(new ProjectionQuery<DataSource>(keyNodes.ToArray()), new CurrentTable<DataSource>(), nodes.Count));
		}

		/// <summary>
		/// InitializeColumns under the names the reference columns of FolderLinkView and FolderEntryNotePage call it by.
		/// </summary>
		public void LoadEntries(bool includeCurrentTable = false) { InitializeColumns(includeCurrentTable); }
		public void BuildColumns(bool includeCurrentTable = false) { InitializeColumns(includeCurrentTable); }
	}
}
