/*
 * Holds one message's number, size in octets and unique ID.
 */
namespace Galrilix.Network.Emails {
	internal class ListEntry {
		public int Number;
		public int Size;
		public string UniqueId = "";
	}
}
