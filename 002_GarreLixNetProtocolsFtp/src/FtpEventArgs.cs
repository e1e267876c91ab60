using System;

namespace GarreLix.Net.Protocols.Ftp
{
	/// <summary>
	/// Arguments of OnError; no caller reads a member of them.
	/// </summary>
	public class FtpEventArgs : EventArgs
	{
	}
}
