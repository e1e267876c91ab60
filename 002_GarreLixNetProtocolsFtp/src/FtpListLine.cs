namespace GarreLix.Net.Protocols.Ftp
{
	/// <summary>
	/// One line of a directory listing, as the entries read it.
	/// </summary>
	public class FtpListLine
	{
		public string DateString { get; set; }
	}
}
