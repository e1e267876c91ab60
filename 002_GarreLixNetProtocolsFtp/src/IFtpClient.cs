/*
 * Adds a current directory, a root directory and Refresh to a protocol connection.
 */
namespace GarreLix.Net.Protocols.Ftp
{
	public interface IFtpClient : GarreLix.Net.Protocols.IProtocolConnection
	{
		FtpItem CurrentDirectory { get; set; }
		FtpItem RootDirectory { get; }
		void Refresh();
	}
}
