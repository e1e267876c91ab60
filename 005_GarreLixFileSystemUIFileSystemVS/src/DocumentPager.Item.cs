using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class DocumentPager
	{
		/// <summary>
		/// The item on DocumentPager's pages (FileGroup2) over one Office file row (FolderEntry5). The pager
		/// names it FileItem2, as the namespace's FileItem2 (an application handler item over AppEntry) is
		/// named, so it stands here under the pager: the row, its page and the query it was loaded from
		/// (Source; the pager also hands the query in as Owner), the flags the pager's commit, revert and page
		/// loads set and read, and the row's key (Id), by which the pager caches its items. The item's values
		/// are the row's, so it holds no edits of its own. Deleted and marked for delete are the row's
		/// IsDeleted, pinned the row's IsPinned. UseCache tells the pager that items came in from the data
		/// context since its last commit.
		/// </summary>
		public class FileItem2 : RecordItemBase
		{
			public FileItem2()
			{
			}

			public FileItem2(FolderEntry5 entity)
			{
				Entity = entity;
			}

			public static bool UseCache { get; set; }

			public FolderEntry5 Entity { get; set; }
			public FileGroup2 page { get; set; }
			public QueryBase Source { get; set; }
			public QueryBase Owner { get { return Source; } set { Source = value; } }
			public ContentMode State { get; set; }
			public bool IsPersisted { get; set; }
			public bool IsCached { get; set; }
			public bool IsRefreshed { get; set; }

			public string Id { get { return Entity == null ? null : Entity.Id; } }

			public bool IsPinned
			{
				get { return Entity != null && Entity.IsPinned; }
				set { if (Entity != null) Entity.IsPinned = value; }
			}

			public bool IsDeleted
			{
				get { return Entity != null && Entity.IsDeleted; }
				set { if (Entity != null) Entity.IsDeleted = value; }
			}

			public bool MarkedForDelete { get { return IsDeleted; } set { IsDeleted = value; } }

			/// <summary>
			/// The item's values are its row's, so there is nothing to write back before the row is submitted.
			/// </summary>
			public void CommitEdits()
			{
			}

			public override string DisplayName { get { return Id ?? string.Empty; } }
			public override RecordBase Record { get { return Entity; } }
		}
	}
}
