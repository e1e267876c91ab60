using System;

namespace Galrilix.Network.Emails {
	/// <summary>A class containing a message index and size.</summary>
	internal class MessageListEntry {
		/// <summary>
		/// Uid defaults to an empty string, not null.
		/// </summary>
		public int Index;								// the index
		public int Size = 0;					// the size
		public String Uid = ""; // the unique id

	}
}
