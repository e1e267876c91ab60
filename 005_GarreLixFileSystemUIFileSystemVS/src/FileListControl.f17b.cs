using System.Collections.Generic;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListControl
	{
		/// <summary>
		/// Builds the web addresses' column nodes, as FolderLinkView and FolderPager build theirs: each query
		/// is paired with the column that sorts on the member the query orders by. The key node (the query on
		/// FileID with the FileID column) is kept out of the list; the others are filtered after the key:
		/// AddDate, BaseUrl, ContentUrl, IconUrl and LinkTitle, in table order. The view has no current-table
		/// column, so includeCurrentTable adds none.
		/// </summary>
		public void BuildNodes(bool includeCurrentTable = false)
		{
			nodes = new List<FileNode>();
			List<FileNode> keyNodes = new List<FileNode>();
			keyNodes.Add(new FileNode(new NameSortedQuery<FileRecord7>(new string[0]), new FileIdSort<FileRecord7>(false, false, false), 0));
			nodes.Add(new FileNode(new DateSortedQuery<FileRecord7>(new string[] { "FileID" }), new AddDateSort<FileRecord7>(true, false, false), 2));
			nodes.Add(new FileNode(new BaseUrlSortedQuery<FileRecord7>(new string[] { "FileID" }), new BaseUrlSortStep<FileRecord7>(true, false, false), 3));
			nodes.Add(new FileNode(new ListQueryWrapper<FileRecord7>(new string[] { "FileID" }), new ContentUrlSortStep<FileRecord7>(true, false, false), 4));
			nodes.Add(new FileNode(new SizeOrderedFileQuery<FileRecord7>(new string[] { "FileID" }), new IconUrlSortStep<FileRecord7>(true, false, false), 5));
			nodes.Add(new FileNode(new DateOrderedFileQuery<FileRecord7>(new string[] { "FileID" }), new LinkTitleColumn<FileRecord7>(true, false, false), 6));
		}
	}
}
