/*
 * Signature for handlers that get the sender and FtpEventArgs.
 */
namespace GarreLix.Net.Protocols.Ftp
{
	public delegate void FtpEventHandler(object sender, FtpEventArgs status);
}
