using System.Collections.Generic;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListControl
	{
		/// <summary>
		/// Builds the column nodes over the view's web link records (FileRecord7): the six columns its query base
		/// formats (FileID, AddDate, BaseUrl, ContentUrl, IconUrl, LinkTitle), each paired with the query that orders
		/// by that column's member, the columns with the flags FileIdSort's and AddDateSort's step lists give them
		/// (as DataSourceView.BuildTree builds the same six). With includeCurrentTable, a current-table node follows
		/// that hands the work to the key node (as FileListView10's does). The reference columns of other views take
		/// these nodes' columns as their child columns.
		/// </summary>
		public void BuildColumns(bool includeCurrentTable = false)
		{
			nodes = new List<FileNode>();
			List<FileNode> keyNodes = new List<FileNode>();
			FileNode node = new FileNode(new NameSortedQuery<FileRecord7>(new string[0]), new FileIdSort<FileRecord7>(false, false, false, false), 0);
			nodes.Add(node);
			keyNodes.Add(node);
			nodes.Add(new FileNode(new DateSortedQuery<FileRecord7>(new string[] { "FileID" }), new AddDateSort<FileRecord7>(true, true, false, true), 1));
			nodes.Add(new FileNode(new BaseUrlSortedQuery<FileRecord7>(new string[] { "FileID" }), new BaseUrlSortStep<FileRecord7>(true, false, false, false), 2));
			nodes.Add(new FileNode(new ListQueryWrapper<FileRecord7>(new string[] { "FileID" }), new ContentUrlSortStep<FileRecord7>(true, false, false, true), 3));
			nodes.Add(new FileNode(new SizeOrderedFileQuery<FileRecord7>(new string[] { "FileID" }), new IconUrlSortStep<FileRecord7>(true, false, false, false), 4));
			nodes.Add(new FileNode(new DateOrderedFileQuery<FileRecord7>(new string[] { "FileID" }), new LinkTitleColumn<FileRecord7>(true, false, false, true), 5));
			if (includeCurrentTable)
				nodes.Add(new FileNode(new NullFieldFormatter(keyNodes.ToArray()), new FileListView10.CurrentTableSortNode<FileRecord7>(), 6));
		}

		public void BuildNodes(bool includeCurrentTable = false)
		{
			BuildColumns(includeCurrentTable);
		}
	}
}
