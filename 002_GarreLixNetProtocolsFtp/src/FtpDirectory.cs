namespace GarreLix.Net.Protocols.Ftp
{
	/// <summary>
	/// A remote directory holding the items listed in it.
	/// </summary>
	public class FtpDirectory : FtpItem
	{
		public FtpItemCollection Directories { get; } = new FtpItemCollection();
		public FtpItemCollection Files { get; } = new FtpItemCollection();

		public void RemoveItem(FtpItem item)
		{
			if (!Files.Remove(item))
				Directories.Remove(item);
		}
	}
}
