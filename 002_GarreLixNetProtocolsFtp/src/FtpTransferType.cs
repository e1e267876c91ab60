/*
 * Lists the transfer modes: ASCII, binary, or Unknown.
 */
namespace GarreLix.Net.Protocols.Ftp
{
	public enum FtpTransferType
	{
		Ascii,
		Binary,
		Unknown
	}
}
