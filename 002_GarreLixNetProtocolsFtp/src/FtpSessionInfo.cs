namespace GarreLix.Net.Protocols.Ftp
{
	/// <summary>
	/// The reply to a raw command, read from IFtpCommandChannel.Reply; no caller reads a member of it.
	/// </summary>
	public class FtpSessionInfo
	{
	}
}
