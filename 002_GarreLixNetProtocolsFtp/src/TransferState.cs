/*
 * Whether a transfer is idle or running.
 */
namespace GarreLix.Net.Protocols.Ftp
{
	public enum TransferState
	{
		Idle,
		Running
	}
}
