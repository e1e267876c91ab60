namespace GarreLix.Net.Protocols.Ftp
{
	/// <summary>
	/// A remote file or directory; its full name is built from its parent's.
	/// </summary>
	public class FtpItem
	{
		public string Name { get; set; }

		public FtpDirectory Parent { get; set; }

		public string FullName
		{
			get { return Parent == null ? Name : Parent.FullName.TrimEnd('/') + "/" + Name; }
		}
	}
}
