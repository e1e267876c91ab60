/*
 * Declares the COM event callbacks for a transfer's start, progress, completion, abort and
 * failure, and for errors and replies.
 */
using System.Runtime.InteropServices;

namespace GarreLix.Net.Protocols.Ftp
{
	/// <summary>
	/// InterfaceIsIDispatch lets late-bound COM clients receive these events.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IFtpEvents
	{
		void OnTransferStarted(object sender, ITransferStatus status);

		void OnTransferProgress(object sender, ITransferStatus status);

		void OnTransferCompleted(object sender, ITransferStatus status);

		void OnTransferAborted(object sender, ITransferStatus status);

		void OnTransferFailed(object sender, ITransferStatus status);

		void OnError(object sender, FtpEventArgs status);

		void OnReply(object sender, FtpReply status);
	}
}
