/*
 * Minimal view of a remote entry: name, full path and kind.
 */
namespace GarreLix.Net.Protocols.Ftp
{
	public interface IFtpEntry
	{
		string Name { get; set; }
		string FullName { get; }
		bool IsFile { get; }
		bool IsDirectory { get; }
	}
}
