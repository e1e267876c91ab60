namespace GarreLix.Net.Protocols.Ftp
{
	/// <summary>
	/// A server reply handed to OnReply; no caller reads a member of it.
	/// </summary>
	public class FtpReply
	{
	}
}
