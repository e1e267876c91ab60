using System.Collections.Generic;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemListView
	{
		private List<FileNode> nodes = new List<FileNode>();

		/// <summary>
		/// Builds the column nodes over the accounts (FileEntity2): each account column that one of the view's
		/// queries orders by (AccountID, AccountName, IsDataRecovered, AccountQuota, IsLoggedIn, NameOfUser), paired
		/// with that query, the columns with the flags the view's column rules give them (AccountIdSortRule's list).
		/// Our choice: the columns no query orders by (PwdString and the two references) and a current table, for
		/// which the view holds no column, get no node, so includeCurrentTable adds none.
		/// </summary>
		public void BuildLinkTree(bool includeCurrentTable = false)
		{
			nodes = new List<FileNode>();
			nodes.Add(new FileNode(new NameSortedQuery<FileEntity2>(new string[0]), new AccountIdSortRule<FileEntity2>(false, false, false, false), 0));
			nodes.Add(new FileNode(new NameOrderedQuery<FileEntity2>(new string[] { "AccountID" }), new AccountNameSort<FileEntity2>(true, false, false, false), 1));
			nodes.Add(new FileNode(new FlagSortedQuery<FileEntity2>(new string[] { "AccountID" }), new DataRecoveredSortRule<FileEntity2>(false, false, true, false), 2));
			nodes.Add(new FileNode(new SizeOrderedQuery<FileEntity2>(new string[] { "AccountID" }), new AccountQuotaSort<FileEntity2>(true, true, false, false), 3));
			nodes.Add(new FileNode(new FlagOrderedQuery<FileEntity2>(new string[] { "AccountID" }), new IsLoggedInSort<FileEntity2>(true, true, true, false), 4));
			nodes.Add(new FileNode(new NameFilter<FileEntity2>(new string[] { "AccountID" }), new __1392212795<FileEntity2>(true, false, false, false), 5));
		}
	}
}
