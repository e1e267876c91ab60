using System.Collections.ObjectModel;

namespace GarreLix.Net.Protocols.Ftp
{
	/// <summary>
	/// The files or directories of one remote directory.
	/// </summary>
	public class FtpItemCollection : Collection<FtpItem>
	{
	}
}
