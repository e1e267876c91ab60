using System.Collections.Generic;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemListView
	{
		private List<FileNode> linkNodes = null;

		/// <summary>
		/// Builds the accounts' column nodes, as FolderLinkView and FolderPager build theirs: each query is
		/// paired with the column that sorts on the member the query orders by. The key node (the query on
		/// AccountID with the AccountID column) is kept out of the list; the others are filtered after the
		/// key: IsDataRecovered, AccountName, AccountQuota, IsLoggedIn and NameOfUser. The view has no
		/// current-table column, so withCurrentTable adds none.
		/// </summary>
		public void BuildLinkTree(bool withCurrentTable = false)
		{
			linkNodes = new List<FileNode>();
			List<FileNode> keyNodes = new List<FileNode>();
			keyNodes.Add(new FileNode(new NameSortedQuery<FileEntity2>(new string[0]), new AccountIdSortRule<FileEntity2>(false, false, false), 0));
			linkNodes.Add(new FileNode(new FlagSortedQuery<FileEntity2>(new string[] { "AccountID" }), new DataRecoveredSortRule<FileEntity2>(true, false, false), 2));
			linkNodes.Add(new FileNode(new NameOrderedQuery<FileEntity2>(new string[] { "AccountID" }), new AccountNameSort<FileEntity2>(true, false, false), 3));
			linkNodes.Add(new FileNode(new SizeOrderedQuery<FileEntity2>(new string[] { "AccountID" }), new AccountQuotaSort<FileEntity2>(true, false, false), 4));
			linkNodes.Add(new FileNode(new FlagOrderedQuery<FileEntity2>(new string[] { "AccountID" }), new IsLoggedInSort<FileEntity2>(true, false, false), 5));
			linkNodes.Add(new FileNode(new NameFilter<FileEntity2>(new string[] { "AccountID" }), new __1392212795<FileEntity2>(true, false, false, false), 6));
		}
	}
}
