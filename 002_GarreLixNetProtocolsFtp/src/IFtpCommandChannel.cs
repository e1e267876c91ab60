/*
 * Sends a command string and exposes a Reply as FtpSessionInfo.
 */
namespace GarreLix.Net.Protocols.Ftp
{
	public interface IFtpCommandChannel
	{
		void SendCommand(string command);
		FtpSessionInfo Reply { get; }
	}
}
