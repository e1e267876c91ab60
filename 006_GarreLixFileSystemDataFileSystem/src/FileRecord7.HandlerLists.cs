namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq;

	/// <summary>
	/// The web link's handler and graph lists in the forms its listing pages them (005's ListingItem hands them
	/// to views typed on these records): its web-url handlers as ApplicationRecord2, the graph rows that start
	/// at it (WebUrlGraphs) and that point at it (ReferenceLinks) as FileChange. The link is the DataContract
	/// row, which no table maps, so each list is held in memory, filled on its first read after it was dropped
	/// (set to null, as the listing does to load it again) with the columns of the link's own rows.
	/// </summary>
	public partial class FileRecord7
	{
		private EntitySet<ApplicationRecord2> pageResults;
		private EntitySet<FileChange> fileIdGraphs;
		private EntitySet<FileChange> referenceIdGraphs;

		public EntitySet<ApplicationRecord2> PageResults
		{
			get
			{
				if (pageResults == null)
				{
					pageResults = new EntitySet<ApplicationRecord2>();
					foreach (FileCustomWebUrlHandler handler in FileCustomWebUrlHandlers)
						pageResults.Add(new ApplicationRecord2 { ApplicationId = handler.ApplicationId, FileId = handler.FileId, AssocWeight = handler.AssocWeight, CmdLineParameters = handler.CmdLineParameters, RunAsAdmin = handler.RunAsAdmin });
				}
				return pageResults;
			}
			set { pageResults = value; }
		}

		public EntitySet<FileChange> WebUrlGraphFileIds
		{
			get { return fileIdGraphs ?? (fileIdGraphs = GraphRows(WebUrlGraphs)); }
			set { fileIdGraphs = value; }
		}

		public EntitySet<FileChange> WebUrlGraphReferenceIds
		{
			get { return referenceIdGraphs ?? (referenceIdGraphs = GraphRows(ReferenceLinks)); }
			set { referenceIdGraphs = value; }
		}

		private static EntitySet<FileChange> GraphRows(EntitySet<WebUrlGraph2> graphs)
		{
			EntitySet<FileChange> rows = new EntitySet<FileChange>();
			foreach (WebUrlGraph2 graph in graphs)
				rows.Add(new FileChange { FileId = graph.FileId, ReferenceId = graph.ReferenceId, Dummy = graph.Placeholder });
			return rows;
		}
	}
}
