namespace GarreLix.FileSystem.VShell.DataProviders
{
	using System.Xml;
	using GarreLix.FileSystem.Data.FileSystemVShellDB;

	public partial class DataContext
	{
		/// <summary>
		/// The root path of a virtual disk (a vdisk node below site/site_zone/domain, or a store node of the
		/// same shape): the site's name and the disk's name, joined by the disk's path separator. A rename of
		/// the site or of the disk changes it.
		/// </summary>
		public static string ResolveDrivePath(XmlNode driveNode)
		{
			XmlNode site = driveNode.ParentNode.ParentNode.ParentNode;
			return site.Attributes["name"].Value + driveNode.Attributes["path_separator"].Value + driveNode.Attributes["name"].Value;
		}

		/// <summary>
		/// Takes the drive's path again from its node, after a rename.
		/// </summary>
		public static void ResolveDrivePath(DriveEntry drive)
		{
			XmlNode node = VirtualFolderExtensions.GetPrimaryNode(drive);
			if (node != null)
				drive.DrivePath = ResolveDrivePath(node);
		}

		/// <summary>
		/// The file-system root of a volume read from a store node.
		/// </summary>
		static string GetStoreFs(XmlNode storeNode)
		{
			return ResolveDrivePath(storeNode);
		}

		/// <summary>
		/// Marks the volume to be built again on its next lookup (GetOrCreateVolume), so that it shows what
		/// its owner folder changed.
		/// </summary>
		public static void RefreshDrive(DriveEntry drive)
		{
			drive._toBeRefreshed = true;
		}

		/// <summary>
		/// A drive whose name changed is taken in again: its path is resolved from its node.
		/// </summary>
		public static void __OnDriveCreated(DriveEntry drive)
		{
			ResolveDrivePath(drive);
		}
	}
}
