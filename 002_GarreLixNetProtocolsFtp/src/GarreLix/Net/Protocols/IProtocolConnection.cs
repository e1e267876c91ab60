/*
 * Describes a connection addressed by Server and Port, opened by Connect with credentials and
 * ended by Close.
 */
using System.Net.Sockets;

namespace GarreLix.Net.Protocols
{
	public interface IProtocolConnection
	{
		string Server { get; set; }
		int Port { get; set; }
		bool IsConnected { get; }
		bool IsSecure { get; }

		void Connect(string userName, string password);
		void Close();
	}
}
