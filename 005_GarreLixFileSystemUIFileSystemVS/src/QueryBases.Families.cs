using System;
using System.Collections.Generic;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	// The views whose queries name their query base through the view (FileListView12.FileQueryBase,
	// FileColumns.QueryBase ...) but hold none of their own: theirs is the shared one. Those whose pages
	// continue from a record (the page loader hands the last record of the page before to Enumerate) build
	// the key filter of that record on their sort path, then FileID, as FileListView16's query base does:
	// CreateNode gives the filter root the view parses its own filters into, Match the record's member of
	// each field the key filter names (__390303800 for FileID).
	public abstract partial class QueryBase<ItemType>
	{
		// The file filter's fields (FileFilterGroup), which the filter roots of those views offer, each with the
		// record member it reads, as the roots declare them; then the fields each root adds (RootFields).
		private static readonly Dictionary<string, string> FileFields = new Dictionary<string, string>
		{
			{ "FileID", "__390303800" }, { "NameOfFile", "__1325259344" }, { "FileSize", "__446967716" },
			{ "FileExt", "__1301504490" }, { "HasBackup", "_1216886533" }, { "IsUptodate", "__945901087" },
			{ "MimeType", "_1826570197" }, { "CreateTime", "__1124629653" }, { "IsDirectory", "__1539410377" },
			{ "FileExists", "_1278711427" }, { "IsReadOnly", "IsReadOnly" }, { "VisitPriority", "__1911286021" },
			{ "IsArchive", "__834638788" }, { "IsCompressed", "__1149270320" }, { "IsDevice", "_1906627346" },
			{ "IsEncrypted", "__1455719150" }, { "IsHidden", "_226531243" }, { "IsNormal", "__1947635438" },
			{ "IsNotContentIndexed", "__208263238" }, { "IsOffline", "_575200213" }, { "IsReparsePoint", "_685334087" },
			{ "IsSparseFile", "_258222084" }, { "IsSystem", "_1349288798" }, { "IsTemporary", "_1614066864" },
			{ "LastAccess", "__2089201813" }, { "LastStay", "__1918805074" }, { "LastVisit", "_380215588" },
			{ "LastWrite", "_1879829469" }
		};

		// The image list's roots (ImageFilterNode, CameraFilterNode), FileQueryNode's, the media criteria's
		// (MediaCriteria2) and the audio criteria's (AudioCriteria, with the media criteria's).
		protected static readonly Dictionary<string, string> ImageFields = new Dictionary<string, string>
		{
			{ "ImageTitle", "__1473732534" }, { "ImageSubject", "__2032496829" }, { "ImageTakenOn", "_1588596689" },
			{ "ImageRating", "_424662796" }, { "ImageUri", "__1287650592" }, { "ImageAuthor", "_1935100339" },
			{ "ImageComments", "_1999647381" }, { "ImageCopyright", "__766415880" }, { "ImageHeight", "__1567855178" },
			{ "ImageKeywords", "_1176270169" }, { "ImageWidth", "_629840058" }, { "CameraModel", "__1907284182" },
			{ "CameraManufacturer", "__1572714342" }, { "GPSAltitude", "_1335598681" }, { "GPSAltitudeRef", "_1356778624" },
			{ "GPSLatitude", "_2040888423" }, { "GPSLatitudeRef", "__918808099" }, { "GPSLongitude", "_1473782113" },
			{ "GPSLongitudeRef", "_1382514936" }, { "GPSTimeStamp", "_1764067788" }
		};

		protected static readonly Dictionary<string, string> FileQueryFields = new Dictionary<string, string> { { "ContentUri", "__411199474" } };

		protected static readonly Dictionary<string, string> MediaFields = new Dictionary<string, string>
		{
			{ "MediaUri", "__1393520307" }, { "MediaCopyright", "__147452562" }, { "MediaDescription", "_1679200658" },
			{ "MediaRating", "__592675569" }
		};

		protected static readonly Dictionary<string, string> AudioFields = new Dictionary<string, string>(MediaFields)
		{
			{ "AudioTitle", "__2101080005" }, { "AudioAlbum", "__41956771" }, { "AudioGenre", "__733666463" }, { "AudioAuthor", "_588733331" },
			{ "AudioLength", "__1564892966" }, { "AduioTrackNumber", "_1405470689" }, { "AudioAlbumAuthor", "__1968144817" },
			{ "AudioBitRate", "__2001715417" }, { "AudioYear", "_1879619971" }
		};

		// The fields the view's filter root adds to the file filter's; none by default.
		protected virtual Dictionary<string, string> RootFields { get { return null; } }

		// Match of those views: a field of their root is the record's member it reads; other names go to the base's Match.
		protected string MatchFileId(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded)
		{
			string member;
			if (!FileFields.TryGetValue(name, out member) && (RootFields == null || !RootFields.TryGetValue(name, out member)))
				return base.Match(item, name, ref depth, ref isProperty, out hasValue, out succeeded);
			hasValue = succeeded = isProperty = true;
			return "_2049591891." + Path + member;
		}

		// The query's own sort members, as fields of its view's filter root, in sort order: a view whose pages
		// continue on the sort path gives an empty list, and each of its queries that sorts by a member first
		// names that field. Null (other views): the key filter follows the keys it is given.
		protected virtual string[] SortFields { get { return null; } }

		// The keys the continuation of a page follows, in the order the page was read in, each with the
		// direction it is sorted in: first (the query's own sort members) and keys (the key columns) in the
		// context's direction; between them the steps of its context's sort node chain, each as the field
		// of the view's root that reads the member it sorts by (Property), in the step's own direction
		// (DefaultAscending, as the queries append the chain); each name once. A step that sorts by no
		// member of the record itself, or by one the root has no field for, is left out, as the first
		// commit's loaders leave their sort chain out of the keys they continue on, which name only their
		// key columns (FileTreePager.cs).
		protected string[] SortPath(string[] first, string[] keys, out bool[] ascending)
		{
			List<string> path = new List<string>();
			List<bool> directions = new List<bool>();
			Action<string, bool> add = (name, up) => { if (name != null && !path.Contains(name)) { path.Add(name); directions.Add(up); } };
			foreach (string name in first) add(name, QueryContext.IsAscending);
			for (AppendResult step = QueryContext.SortNode == null ? null : QueryContext.SortNode.Sorter; step != null; step = step.Next)
				if (step.SortContext.CachedMemberSource == null) add(SortField(step.Property), step.DefaultAscending);
			foreach (string name in keys ?? new string[0]) add(name, QueryContext.IsAscending);
			ascending = directions.ToArray();
			return path.ToArray();
		}

		// The field of the view's root that reads member: the root's own (FileFields, RootFields), or for the
		// record members the sort columns read under another name, the field that reads the same column
		// (Label the root's NameOfFile, SortKey its VisitPriority); null for none.
		private string SortField(string member)
		{
			return member == "Label" ? "NameOfFile" : member == "SortKey" ? "VisitPriority"
				: FileFields.Concat(RootFields ?? new Dictionary<string, string>()).Where(pair => pair.Value == member).Select(pair => pair.Key).FirstOrDefault();
		}
	}

	public partial class FileListView4
	{
		public abstract class FileQueryBase<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			// Its key filter: the view's own filter root (over FileEntry5), its sort path and the key column FileID.
			public override FilterExpression CreateNode() { return new FileIdQueryNode(); }

			protected override string[] SortFields { get { return new string[0]; } }

			protected override Dictionary<string, string> RootFields { get { return FileQueryFields; } }

			public override string Match(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { return MatchFileId(item, name, ref depth, ref isProperty, out hasValue, out succeeded); }
		}
	}

	public partial class FileListView12
	{
		public abstract class FileQueryBase<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			// Its key filter: the view's own filter root (over FileEntry15), its sort path and the key column FileID.
			public override FilterExpression CreateNode() { return new CameraFilterNode(); }

			protected override string[] SortFields { get { return new string[0]; } }

			protected override Dictionary<string, string> RootFields { get { return ImageFields; } }

			public override string Match(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { return MatchFileId(item, name, ref depth, ref isProperty, out hasValue, out succeeded); }
		}

		public partial class SizeSortQuery<ItemType>
		{
			// Its own order: the record's Revision (__1918805074), the root's LastStay.
			protected override string[] SortFields { get { return new[] { "LastStay" }; } }
		}
	}

	public partial class FileSystemVShellView
	{
		public abstract partial class FileQueryBase<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			// Its key filter: the view's own filter root (over FileEntry12), its sort path and the key column FileID.
			public override FilterExpression CreateNode() { return new VShellDbFileFilter(); }

			protected override string[] SortFields { get { return new string[0]; } }

			protected override Dictionary<string, string> RootFields { get { return AudioFields; } }

			public override string Match(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { return MatchFileId(item, name, ref depth, ref isProperty, out hasValue, out succeeded); }
		}
	}

	public partial class FileQueryView
	{
		public abstract partial class FileQueryBase<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryBase<ItemType> where ItemType : IFileEntry
		{
		}
	}

	public partial class FileListView6
	{
		public abstract class FileQueryBase<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			// Its key filter: the view's own filter root (over FileEntry10), its sort path and the key column FileID.
			public override FilterExpression CreateNode() { return new MediaCriteria2(); }

			protected override string[] SortFields { get { return new string[0]; } }

			protected override Dictionary<string, string> RootFields { get { return MediaFields; } }

			public override string Match(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { return MatchFileId(item, name, ref depth, ref isProperty, out hasValue, out succeeded); }
		}
	}

	public partial class FileColumns
	{
		public abstract partial class QueryBase<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.QueryBase<ItemType> where ItemType : IFileEntry
		{
		}
	}

	public partial class FileListView15
	{
		public abstract class QueryBase<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.QueryBase<ItemType> where ItemType : IFileEntry
		{
			// Its key filter: the view's own filter root (over FileItem), its sort path and the key column FileID.
			public override FilterExpression CreateNode() { return new MediaCriteria2(); }

			protected override string[] SortFields { get { return new string[0]; } }

			protected override Dictionary<string, string> RootFields { get { return MediaFields; } }

			public override string Match(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { return MatchFileId(item, name, ref depth, ref isProperty, out hasValue, out succeeded); }
		}
	}
}
