/*
 * Progress of one transfer: local and remote paths, byte counts, percent, state and result.
 */
namespace GarreLix.Net.Protocols.Ftp
{
	public interface ITransferStatus
	{
		string LocalPath { get; }
		string RemotePath { get; }
		long BytesTransferred { get; }
		long TotalBytes { get; }
		int Percent { get; }
		TransferState State { get; }
		ITransferResult Result { get; }
	}
}
