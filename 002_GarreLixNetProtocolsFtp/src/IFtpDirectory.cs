/*
 * Describes a remote directory. It gives its parent, its child directories and files, and lookup
 * by name, which can be recursive. It also gives upload and download between local paths and
 * remote names, each with an Async form.
 */
using GarreLix.Net.Protocols.Ftp;

namespace GarreLix.Net.Protocols.Ftp
{
	public interface IFtpDirectory : GarreLix.Net.Protocols.Ftp.IFtpEntry
	{
		FtpItem Parent { get; }

		FtpItemCollection Directories { get; }
		FtpItemCollection Files { get; }

		FtpItem FindItem(string name);
		FtpItem FindItem(string name, bool recursive);

		GarreLix.Net.Protocols.Ftp.IFtpEntry GetEntry(string name);

		void Upload(string localPath);
		void Upload(string localPath, string remoteName);

		void Download(string remoteName);
		void Download(string localPath, string remoteName);

		void UploadAsync(string localPath);
		void UploadAsync(string localPath, string remoteName);

		void DownloadAsync(string remoteName);
		void DownloadAsync(string localPath, string remoteName);
	}
}
