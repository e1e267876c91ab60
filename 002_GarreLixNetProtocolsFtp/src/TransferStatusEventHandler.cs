/*
 * Signature for handlers that get the sender and a transfer's status.
 */
namespace GarreLix.Net.Protocols.Ftp
{
	public delegate void TransferStatusEventHandler(object sender, ITransferStatus status);
}
