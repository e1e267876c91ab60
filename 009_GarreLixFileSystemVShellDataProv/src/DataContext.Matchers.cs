/*
 * Predicate objects for filtering entries: most of these nested classes store a value in public
 * fields and expose one method that tests an item against it. The path and name tests lowercase
 * the candidate, and the rest compare exactly. DiskList and DiskNameList only carry arrays, which
 * DriveLoopState and DiskNameMatcher index with DiskIndex.
 */
using System.Xml;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.VShell.DataProviders
{
	public partial class DataContext
	{
		private sealed partial class PathFilter
		{
			public bool MatchesFilePath(AppEntry d)
			{
				// Both sides are lowercased, and an entry flagged deleted never matches.
				return !d.IsDeleted && d.FilePath.ToLower() == path.ToLower();
			}
		}
		private sealed class NameMatcher
		{
			public string ExpectedName;
			public bool MatchesName(string d)
			{
				// Only the candidate is lowercased, so ExpectedName must already be lowercase;
				// "Docs" stored there matches nothing.
				return d.ToLower() == ExpectedName;
			}
		}
		private sealed class PathPredicate
		{
			public NameMatcher PathMatcher;
			public string path;
			public bool MatchesLivePath(AppEntry d)
			{
				return !d.IsDeleted && d.FilePath.ToLower() == path.ToLower();
			}
		}
		private sealed class MediaTypeContext
		{
			public string stype;
			public bool MatchesSourceType(ITypedItem d)
			{
				return d.SourceType == stype;
			}
		}
		private sealed class ConnectionStringMatcher
		{
			public string ConnectionString;
			public bool MatchesConnectionString(ContentTypeEntry d)
			{
				return d.ConnectionString == ConnectionString;
			}
		}
		private sealed class CategoryMatcher
		{
			public XmlNode Node;
			public bool MatchesXmlName(ChildRecord d)
			{
				// The node's name attribute is read on every call and must exist.
				return d.Name == Node.Attributes["name"].Value;
			}
		}
		private sealed class AccessTypeMatcher
		{
			public string astype;
			public bool MatchesAssociatedType(AccessTypeEntry d)
			{
				return d.AssociatedType == astype;
			}
		}
		private sealed class SecurityTypeMatcher
		{
			public string sstype;
			public bool MatchesServiceType(ChangeAction d)
			{
				return d.ServiceType == sstype;
			}
		}
		private sealed class DiskList
		{
			public string[] disks;
		}
		private sealed class DriveLoopState
		{
			public DiskList DiskList;
			public int DiskIndex;
			public bool MatchesUnassignedDisk(DriveEntry d)
			{
				// The disk string is looked up at call time, so changing DiskIndex retargets the
				// same instance; a drive matches only while AssignedNode is null.
				return d.RootPath == DiskList.disks[DiskIndex] && d.AssignedNode == null;
			}
		}
		private sealed class ShareMatcher
		{
			public DiskList DiskList;
			public string share;
			public bool MatchesShare(DriveEntry d)
			{
				return d.RootPath == share;
			}
		}
		private sealed class DiskNameList
		{
			public string[] disks;
		}
		private sealed class DiskNameMatcher
		{
			public DiskNameList DiskNameList;
			public int DiskIndex;
			public bool MatchesDiskName(DriveEntry d)
			{
				return d.RootPath == DiskNameList.disks[DiskIndex];
			}
		}
	}
}
