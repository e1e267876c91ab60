/*
 * A remote entry that adds a Size.
 */
namespace GarreLix.Net.Protocols.Ftp
{
	public interface IFtpFile : GarreLix.Net.Protocols.Ftp.IFtpEntry
	{
		long Size { get; }
	}
}
