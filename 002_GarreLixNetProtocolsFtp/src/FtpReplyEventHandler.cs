/*
 * Signature for handlers that get the sender and an FtpReply.
 */
namespace GarreLix.Net.Protocols.Ftp
{
	public delegate void FtpReplyEventHandler(object sender, FtpReply status);
}
