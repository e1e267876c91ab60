/*
 * Error report that pairs a numeric code with message text.
 */
namespace GarreLix.Net.Protocols.Ftp
{
	public interface IFtpError
	{
		string Message { get; }
		int Code { get; }
	}
}
