/*
 * Outcome of a transfer: success, cancellation and completion flags, a message and an error code.
 */
namespace GarreLix.Net.Protocols.Ftp
{
	public interface ITransferResult
	{
		bool IsSuccess { get; }
		bool IsCancelled { get; }
		bool IsComplete { get; }
		string Message { get; }
		int ErrorCode { get; }
	}
}
